// Plain stand-in for the Unity engine's player loop: what Unity does between the scripts and the
// device. The host drives it: it registers scenes, runs frames, presses keys and starts or ends
// contacts between objects; everything a player would see or hear is printed as one log line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances exactly 0.02 s, so Time.deltaTime is always 0.02 times timeScale;
        /// in Unity the frame length varies.
        /// </summary>
        public const float FrameSeconds = 0.02f;
        public static readonly List<string> Lines = new List<string>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();
        internal static bool building;
        internal static string sceneToLoad;
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frameCount, printed;
        static double time;

        class Contact
        {
            public GameObject a, b;
            public bool trigger;
        }

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void Log(string line) { Lines.Add(Stamp(line)); }

        static string Stamp(string line)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,7:0.00} {1}", frameCount * FrameSeconds, line);
        }

        // Prints what was logged since the last flush: the end of a frame or of a host command.
        public static void Flush()
        {
            for (; printed < Lines.Count; printed++) Console.WriteLine(Lines[printed]);
        }

        // An object hidden and shown again before anything is drawn was never seen to go.
        internal static void Toggled(GameObject go, bool shown)
        {
            int undo = Lines.LastIndexOf(Stamp((shown ? "hide " : "show ") + go.name));
            if (undo >= printed) Lines.RemoveAt(undo);
            else Log((shown ? "show " : "hide ") + go.name);
        }

        // A new process: no scene, no prefs, normal time.
        public static void Reset()
        {
            Clear();
            Lines.Clear();
            printed = 0;
            PlayerPrefs.DeleteAll();
            frameCount = 0;
            time = 0;
            Time.timeScale = 1;
        }

        public static IEnumerable<GameObject> Live() { return objects.Where(o => o.activeInHierarchy).ToList(); }

        // Takes a built object out of the scene, as a prefab asset that Instantiate copies.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            time += FrameSeconds * (double)Time.timeScale;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            RunStarts();
            // FixedUpdate runs exactly once per frame, before Update; Unity may run it zero or
            // several times in one frame.
            Broadcast("FixedUpdate");
            foreach (GameObject go in Live())
                foreach (Component c in go.components.ToArray())
                    if (!(c is Behaviour) || ((Behaviour)c).enabled) c.Tick(Time.deltaTime);
            foreach (Contact c in contacts.ToArray())
                if (c.trigger && c.a.activeInHierarchy && c.b.activeInHierarchy)
                {
                    SendAll(c.a, "OnTriggerStay", c.b.GetComponent<Collider>());
                    SendAll(c.b, "OnTriggerStay", c.a.GetComponent<Collider>());
                }
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && frameCount >= c.frame && time >= c.wakeAt - 1e-6) Step(c);
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            foreach (Object o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
            keysDown.Clear();
            if (sceneToLoad != null) Load();
            Flush();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--) Frame();
        }

        public static void Press(KeyCode key) { keysPressed.Add(key); }

        // A contact between two shown objects with colliders on: trigger messages when either is a trigger,
        // else a controller hit for the side that has a CharacterController, else collision messages.
        public static void Touch(GameObject a, GameObject b)
        {
            Collider ca = Touchable(a), cb = Touchable(b);
            bool trigger = ca.isTrigger || cb.isTrigger;
            contacts.Add(new Contact { a = a, b = b, trigger = trigger });
            if (trigger)
            {
                SendAll(a, "OnTriggerEnter", cb);
                SendAll(b, "OnTriggerEnter", ca);
            }
            else if (ca is CharacterController) SendAll(a, "OnControllerColliderHit", new ControllerColliderHit(b));
            else if (cb is CharacterController) SendAll(b, "OnControllerColliderHit", new ControllerColliderHit(a));
            else
            {
                SendAll(a, "OnCollisionEnter", new Collision(b));
                SendAll(b, "OnCollisionEnter", new Collision(a));
            }
        }

        public static void Leave(GameObject a, GameObject b)
        {
            Contact contact = contacts.FirstOrDefault(c => c.a == a && c.b == b || c.a == b && c.b == a);
            if (contact == null) throw new InvalidOperationException(a.name + " and " + b.name + " are not in contact");
            contacts.Remove(contact);
            bool trigger = contact.trigger;
            if (!trigger && (Need(a) is CharacterController || Need(b) is CharacterController)) return;
            SendAll(a, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)Need(b) : new Collision(b));
            SendAll(b, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)Need(a) : new Collision(a));
        }

        static Collider Touchable(GameObject go)
        {
            Collider c = Need(go);
            // A hidden object or a disabled collider throws here, where Unity would just send no
            // contact message.
            if (!go.activeInHierarchy) throw new InvalidOperationException(go.name + " is hidden");
            if (!c.enabled) throw new InvalidOperationException(go.name + "'s collider is off");
            return c;
        }

        static Collider Need(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            if (c == null) throw new InvalidOperationException(go.name + " has no collider");
            return c;
        }

        // A message to every script of the object that has the method, private ones too.
        public static void SendAll(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Method(script.GetType(), method, args.Length);
                if (m != null) Call(script, m, args);
            }
        }

        internal static MethodInfo Method(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                methods[key] = m;
            }
            return m;
        }

        static object Call(MonoBehaviour script, MethodInfo m, object[] args)
        {
            try { return m.Invoke(script, args); }
            catch (TargetInvocationException e) { Fault(script, m.Name, e.InnerException); return null; }
        }

        static void Fault(MonoBehaviour script, string method, Exception e)
        {
            Log("exception in " + script.GetType().Name + "." + method + " on " + script.name + ": " + e.GetType().Name + ": " + e.Message);
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in Live())
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                {
                    if (!script.live || !script.started || !script.enabled || script.destroyed || !go.activeInHierarchy) continue;
                    MethodInfo m = Method(script.GetType(), message, 0);
                    if (m != null) Call(script, m, new object[0]);
                }
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (GameObject go in Live())
                    foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                        if (script.live && !script.started && script.enabled)
                        {
                            any = script.started = true;
                            MethodInfo m = Method(script.GetType(), "Start", 0);
                            if (m != null) Call(script, m, new object[0]);
                        }
            }
        }

        // Awake and OnEnable for every script of the object and its active children that has not had them.
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) WakeScript(script);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeScript(MonoBehaviour script)
        {
            if (script == null || !script.gameObject.activeInHierarchy) return;
            if (!script.awoken)
            {
                script.awoken = true;
                MethodInfo m = Method(script.GetType(), "Awake", 0);
                if (m != null) Call(script, m, new object[0]);
            }
            if (script.enabled && script.gameObject.activeInHierarchy) SetLive(script, true);
        }

        // OnDisable for the object and its children, and their coroutines stop.
        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                SetLive(script, false);
                foreach (Coroutine c in coroutines.Where(c => c.owner == script)) c.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) Sleep(child.gameObject);
        }

        internal static void SetLive(MonoBehaviour script, bool on)
        {
            if (script.live == on) return;
            script.live = on;
            MethodInfo m = Method(script.GetType(), on ? "OnEnable" : "OnDisable", 0);
            if (m != null) Call(script, m, new object[0]);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("coroutine " + name + " not started: " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Fault(c.owner, "coroutine", e);
                return;
            }
            // Any yielded value other than WaitForSeconds resumes on the next frame. Unity instead
            // runs a yielded IEnumerator or Coroutine to its end first, and on WaitForEndOfFrame
            // it waits for the end of the frame.
            var wait = c.routine.Current as WaitForSeconds;
            c.frame = frameCount + 1;
            c.wakeAt = time + (wait == null ? 0 : wait.seconds);
        }

        static void Remove(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                if (c is MonoBehaviour) SetLive((MonoBehaviour)c, false);
                coroutines.ForEach(r => r.done |= r.owner == c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            Log("destroy " + go.name);
            Sleep(go);
            go.transform.parent = null;
            Forget(go);
        }

        static void Forget(GameObject go)
        {
            objects.Remove(go);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Forget(child.gameObject);
            contacts.RemoveAll(c => c.a == go || c.b == go);
        }

        static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) Forget(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            sceneToLoad = null;
        }

        // At the end of the frame, as Unity does: the old objects go, the new ones are built with
        // their fields set, then woken.
        static void Load()
        {
            string name = sceneToLoad;
            Clear();
            Log("scene " + name + " loaded");
            SceneManager.active = name;
            Action build = SceneManager.Builder(name);
            if (build == null) return;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Wake(go);
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)c.Copy();
                clone.go = copy;
                var script = clone as MonoBehaviour;
                if (script != null) script.awoken = script.live = script.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            if (parent == null)
                foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var value = f.GetValue(c) as Object;
                            if (value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
                        }
            return copy;
        }
    }
}
