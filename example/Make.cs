/*
 * Creates scene objects with a given name, tag, parent, active flag, position, UI component or
 * collider, so the scene builders can set each one up in a single expression.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders the two scenes share: what the Unity editor would hold as scene objects.
/// </summary>
public static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name);
        // The tag and active flag are set before parenting, so a hidden object is hidden from the
        // start.
        go.tag = tag;
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    public static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Img(string name, GameObject parent, bool active = true, float fill = 1)
    {
        var image = Obj(name, parent, active).AddComponent<Image>();
        image.fillAmount = fill;
        return image;
    }

    public static Button Btn(string name, GameObject parent, bool active = true)
    {
        // The Button goes on the same object as an Image, and it shares Obj's parent and active
        // rules.
        return Img(name, parent, active).gameObject.AddComponent<Button>();
    }

    public static Slider Bar(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Slider>();
    }

    // A dialog at the canvas centre; one that opens while time runs slides in and out with DialogAnimation.
    public static GameObject Dialog(string name, GameObject parent, bool slides = false)
    {
        // Dialog objects get a RectTransform and always start hidden, whatever their parent.
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.parent = parent.transform;
        if (slides) go.AddComponent<DialogAnimation>();
        return go;
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static AudioSource Sound(string name)
    {
        var source = Obj(name).AddComponent<AudioSource>();
        source.clip = Clip(name);
        return source;
    }

    public static GameObject Box(GameObject go, bool trigger = false, float size = 1)
    {
        // The collider is a cube of the given size, solid unless trigger is set.
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        box.size = new Vector3(size, size, size);
        return go;
    }
}
