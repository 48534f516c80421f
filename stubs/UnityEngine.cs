// Plain stand-in for the Unity engine, so the game's scripts build and run without it: an object
// graph, the script lifecycle, coroutines and a frame clock driven by the host (Engine), and a
// printed log of what a player would see or hear. No art: sprites, textures, clips and materials
// are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        // Destroyed objects compare equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed) && (a is null || b is null);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Log("spawn " + copy.name);
            Engine.Wake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (Engine.building) return;
            Engine.Toggled(this, value);
            if (was && !value) Engine.Sleep(this);
            else if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.go = this;
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.WakeScript(c as MonoBehaviour);
            return c;
        }

        public bool CompareTag(string t) { return tag == t; }

        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(o => o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(o => o.tag == tag); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        internal virtual void Tick(float dt) { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var script = this as MonoBehaviour;
                if (script != null && script.awoken && go.activeInHierarchy) Engine.SetLive(script, value);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null), methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.name == methodName)) c.done = true;
        }
        public static void print(object message) { Engine.Log(message + ""); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// This is the world rotation only, with no local rotation, so children do not turn with
        /// their parent as they do in Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // A child's world position is its parent's position plus its local offset, ignoring
            // the parent's rotation and scale, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Keeps localPosition, so the world position jumps to follow the new parent;
                // Unity's parent setter keeps the world position instead.
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
            set { if (value.sqrMagnitude > 0) rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public void LookAt(Transform target) { forward = target.position - position; }
    }

    public class RectTransform : Transform { }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int frame;
        internal double wakeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        internal float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this * (1 / m) : zero;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) { return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z); }
        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }
        internal static Quaternion LookRotation(Vector3 d)
        {
            const double deg = 180 / Math.PI;
            return Euler((float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * deg), (float)(Math.Atan2(d.x, d.z) * deg), 0);
        }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }
        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("open URL " + url); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs; Unity vibrates the device on mobile.
        /// </summary>
        public static void Vibrate() { Engine.Log("vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message + ""); }
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }
}
