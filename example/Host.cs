/*
 * Turns text commands into engine actions. Execute splits each line into words: the first word
 * picks the action, and the rest name objects, methods, members or values. Find, Click, Set and
 * Value map those words to objects and typed arguments by reflection. A Host must be constructed
 * before any command runs, since the constructor resets the engine and gives SceneManager the
 * builders that load needs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of what Unity does: it registers the two scenes and turns typed commands into
/// frames, clicks, keys, joystick moves and contacts. It holds no game logic.
/// </summary>
public class Host
{
    public Host()
    {
        Engine.Reset();
        SceneManager.Register("Level", 1, LevelScene.Build);
        SceneManager.Register("Gameplay", 2, GameplayScene.Build);
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines) Execute(line);
    }

    public void Execute(string line)
    {
        // A # starts a comment wherever it appears, even inside quotes.
        int comment = line.IndexOf('#');
        // Quoted text is one word without its quotes: click "Next Button" OnClick gives click,
        // Next Button, OnClick, and "" gives an empty word.
        string[] w = Regex.Matches(comment < 0 ? line : line.Substring(0, comment), "\"([^\"]*)\"|\\S+")
            .Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        // A blank or comment-only line returns without flushing.
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "load":
                    int index;
                    // A number loads by build index, so load 2 builds Gameplay; the extra frame is
                    // needed because the engine loads only at the end of a frame.
                    if (int.TryParse(w[1], out index)) SceneManager.LoadScene(index);
                    else SceneManager.LoadScene(w[1]);
                    Engine.Frame();
                    break;
                case "prefs":
                    int number;
                    // Whole numbers are stored as ints; anything else, such as 3.5, is stored as a
                    // string.
                    if (int.TryParse(w[2], out number)) PlayerPrefs.SetInt(w[1], number);
                    else PlayerPrefs.SetString(w[1], w[2]);
                    break;
                case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "click": Click(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
                case "key":
                    // The key counts as pressed during the one frame that follows.
                    Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Engine.Frame();
                    break;
                case "axis":
                    // The first SimpleJoystick in the object list is used, hidden ones included;
                    // if there is none, First throws and the error is logged.
                    Engine.Objects.SelectMany(o => o.GetComponents<SimpleJoystick>()).First().Move(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                case "touch": Engine.Touch(Find(w[1]), Find(w[2])); break;
                case "leave": Engine.Leave(Find(w[1]), Find(w[2])); break;
                case "set": Set(w); break;
                case "show": Show(Find(w[1])); break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (IndexOutOfRangeException) { Engine.Log("error: " + w[0] + " needs more words"); }
        catch (TargetInvocationException e) { Engine.Log("error: " + e.InnerException.Message); }
        catch (Exception e) { Engine.Log("error: " + e.Message); }
        // Runs after errors too, so every command prints its lines.
        Engine.Flush();
    }

    // By name: an active object first, then one whose parent is active.
    public static GameObject Find(string name)
    {
        // Ranks 0 for active, 1 for a root or an object whose parent is active, 2 otherwise;
        // OrderBy keeps list order among equal ranks.
        GameObject go = Engine.Objects.Where(o => o.name == name)
            .OrderBy(o => o.activeInHierarchy ? 0 : o.transform.parent == null || o.transform.parent.gameObject.activeInHierarchy ? 1 : 2).FirstOrDefault();
        if (ReferenceEquals(go, null)) throw new ArgumentException("no object " + name);
        return go;
    }

    // A button or UI event: the method of the object's script, with the words after it as arguments
    // (all of them as one text where the method takes one text).
    static void Click(GameObject go, string method, string[] args)
    {
        // Scripts are tried in component order and methods in reflection order; the first method
        // whose parameter count fits is called, and only that one.
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method))
            {
                ParameterInfo[] p = m.GetParameters();
                // A single string parameter gets all the words joined: SetText hello world passes
                // "hello world", and no words pass an empty string.
                string[] a = p.Length == 1 && p[0].ParameterType == typeof(string) ? new[] { string.Join(" ", args) } : args;
                if (p.Length != a.Length) continue;
                m.Invoke(script, a.Select((s, i) => Value(s, p[i].ParameterType)).ToArray());
                return;
            }
        throw new ArgumentException("no " + method + " with " + args.Length + " arguments on " + go.name);
    }

    static object Value(string s, Type type)
    {
        // GameObject parameters are looked up by name and enums parse ignoring case; other types
        // convert with the invariant culture, so 0.5 always needs a dot.
        if (type == typeof(GameObject)) return Find(s);
        if (type.IsEnum) return Enum.Parse(type, s, true);
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    // set OBJECT Component.member VALUE, or set Type.member VALUE for a static one.
    static void Set(string[] w)
    {
        // Four or more words mean an object member and three a static one; the value is always the
        // last word.
        bool onObject = w.Length > 3;
        string[] path = w[onObject ? 2 : 1].Split('.');
        object target = null;
        Type type;
        if (onObject)
        {
            target = Find(w[1]).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == path[0]);
            if (target == null) throw new ArgumentException("no " + path[0] + " on " + w[1]);
            type = target.GetType();
        }
        else
        {
            // Static types are searched by short name in the engine's and the game's assemblies,
            // e.g. set GameConstants.currentLevel 3.
            type = new[] { typeof(Engine).Assembly, typeof(GameConstants).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == path[0]);
            if (type == null) throw new ArgumentException("no type " + path[0]);
        }
        BindingFlags flags = (onObject ? BindingFlags.Instance : BindingFlags.Static) | BindingFlags.Public;
        // Only public members are found, and a field wins over a property of the same name.
        FieldInfo f = type.GetField(path[1], flags);
        PropertyInfo p = type.GetProperty(path[1], flags);
        if (f != null) f.SetValue(target, Value(w[w.Length - 1], f.FieldType));
        else if (p != null) p.SetValue(target, Value(w[w.Length - 1], p.PropertyType));
        else throw new ArgumentException("no " + path[1] + " on " + path[0]);
    }

    // The object's active flag, position and facing, and each component's public values.
    static void Show(GameObject go)
    {
        Engine.Log(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", facing " + go.transform.forward);
        var engineTypes = new[] { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        // Transform is skipped, and members declared on the engine base classes are left out, so
        // only the script's own values show.
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var line = new StringBuilder("  " + c.GetType().Name + ":");
            if (c is Behaviour) line.Append(" enabled=" + ((Behaviour)c).enabled);
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public).Where(m => !engineTypes.Contains(m.DeclaringType)))
            {
                if (m is FieldInfo) line.Append(" " + m.Name + "=" + Format(((FieldInfo)m).GetValue(c)));
                var p = m as PropertyInfo;
                if (p != null && p.CanRead && p.GetIndexParameters().Length == 0) line.Append(" " + m.Name + "=" + Format(p.GetValue(c)));
            }
            Engine.Log(line.ToString());
        }
    }

    static string Format(object value)
    {
        var unityObject = value as UnityEngine.Object;
        // A Unity object prints its name, or null once Unity's == null test holds for it, as it
        // does for a destroyed object.
        if (!ReferenceEquals(unityObject, null)) return unityObject == null ? "null" : unityObject.name;
        if (value == null) return "null";
        // Strings are checked before IEnumerable, since a string would otherwise print as a list
        // of characters; collections print recursively in brackets.
        if (value is string) return "\"" + value + "\"";
        if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
