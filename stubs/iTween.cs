// Plain stand-in for the iTween asset: moves an object's position to (MoveTo) or from (MoveFrom)
// the x, y and z given, over "time" seconds of game time, then sends "oncomplete" to its scripts.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Eases linearly, unlike iTween, whose default ease type is easeOutExpo; keys such as easetype,
/// delay or islocal are ignored here.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Tween(target, args, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Tween(target, args, true); }

    static void Tween(GameObject target, Hashtable args, bool backFrom)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        Vector3 here = target.transform.position, there = here;
        if (args.Contains("x")) there.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) there.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) there.z = Convert.ToSingle(args["z"]);
        var tween = target.AddComponent<iTween>();
        tween.from = backFrom ? there : here;
        tween.to = backFrom ? here : there;
        tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.oncomplete = args["oncomplete"] as string;
        target.transform.position = tween.from;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
        transform.position = from + (to - from) * k;
        if (k < 1) return;
        enabled = false;
        Destroy(this);
        if (oncomplete != null) Engine.SendAll(gameObject, oncomplete);
    }
}
