// Plain stand-in for the Unity engine's modules the scripts use: physics, camera, animation, audio,
// navigation, scenes and UI. Clips, sprites, textures and materials are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The nearest enabled collider of an active object whose box the segment enters.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.Live())
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    float t = c.enabled ? c.Enter(start, end) : -1;
                    if (t >= 0 && t < best)
                    {
                        best = t;
                        hitInfo.collider = c;
                    }
                }
            return hitInfo.collider != null;
        }
    }

    /// <summary>
    /// Carries only the collider; Unity's hit also gives the point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Holds(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
        }

        // Where along start..end the segment enters this box, or -1; a start inside the box is no hit.
        internal float Enter(Vector3 start, Vector3 end)
        {
            float t0 = 0, t1 = 1;
            Vector3 centre = transform.position, d = end - start;
            for (int i = 0; i < 3; i++)
            {
                float lo = centre[i] - size[i] / 2, hi = centre[i] + size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (start[i] < lo || start[i] > hi) return -1;
                    continue;
                }
                float u = (lo - start[i]) / d[i], v = (hi - start[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(u, v));
                t1 = Math.Min(t1, Math.Max(u, v));
                if (t0 > t1) return -1;
            }
            return t0 > 0 ? t0 : -1;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        // Stands on the solid boxes it would sink into.
        public void Move(Vector3 motion)
        {
            // Lifts the body onto the top of any solid box its next position falls inside and
            // moves it there, with none of Unity's sliding, step offset or slope handling.
            Vector3 next = transform.position + motion;
            foreach (GameObject go in Engine.Live())
                foreach (Collider c in go.GetComponents<Collider>())
                    if (go != gameObject && c.enabled && !c.isTrigger && c.Holds(next)) next.y = c.transform.position.y + c.size.y / 2;
            transform.position = next;
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        internal Vector3 velocity;

        // One physics step of the force, relative to the body's rotation.
        public void AddRelativeForce(Vector3 force)
        {
            // Any frozen position axis blocks the whole force, and mass is ignored; Unity freezes
            // each axis on its own and divides the force by mass.
            if ((constraints & RigidbodyConstraints.FreezePosition) == 0) velocity += transform.rotation * force * Engine.FrameSeconds;
        }
        internal override void Tick(float dt)
        {
            // Moves by velocity only, with no gravity or drag, unlike a default Unity body, which
            // falls.
            if ((constraints & RigidbodyConstraints.FreezePosition) == 0) transform.position += velocity * dt;
        }
    }

    public class Collision
    {
        public Transform transform;
        public GameObject gameObject;
        internal Collision(GameObject other) { gameObject = other; transform = other.transform; }
    }

    public class ControllerColliderHit : Collision
    {
        internal ControllerColliderHit(GameObject other) : base(other) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }

    // Each clip is a placeholder one second long.
    public class Animation : Behaviour
    {
        string clip;
        float left;
        public bool isPlaying { get { return clip != null; } }
        public void Play(string name)
        {
            clip = name;
            left = 1;
            Engine.Log("animation " + this.name + ": " + name);
        }
        /// <summary>
        /// Switches at once with no blend, unlike Unity, which fades between clips over a short
        /// time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public bool IsPlaying(string name) { return clip == name; }
        internal override void Tick(float dt) { if (clip != null && (left -= dt) <= 0) clip = null; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value)
        {
            bool old;
            if (bools.TryGetValue(name, out old) && old == value) return;
            bools[name] = value;
            Engine.Log("animator " + this.name + ": " + name + " = " + value);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        float left;
        public bool isPlaying { get { return left > 0; } }
        // Changing the clip stops the one playing.
        public AudioClip clip { get { return _clip; } set { _clip = value; left = 0; } }
        public void Play()
        {
            if (_clip == null) return;
            left = _clip.length;
            Engine.Log("sound " + name + ": " + _clip.name);
        }
        internal override void Tick(float dt) { left -= dt; }
    }

    public class LineRenderer : Component { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
    }
}

namespace UnityEngine.AI
{
    // Moves straight to its destination at its speed while enabled.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3 target;
        bool hasTarget, stopped;
        public Vector3 destination { get { return hasTarget ? target : transform.position; } set { target = value; hasTarget = true; } }
        public float remainingDistance { get { float d = (destination - transform.position).magnitude; return d < 1e-3f ? 0 : d; } }
        public void Stop(bool stopUpdates) { stopped = true; }
        internal override void Tick(float dt)
        {
            float left = remainingDistance;
            if (stopped || left == 0) return;
            // Walks all the way to the target and ignores stoppingDistance, unlike Unity, where
            // the agent stops within it.
            transform.position = left <= speed * dt ? target : transform.position + (target - transform.position) * (speed * dt / left);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<Tuple<string, int, Action>> scenes = new List<Tuple<string, int, Action>>();
        internal static string active;

        // How the host adds a scene: its name, its build index and what builds its objects.
        public static void Register(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.Item1 == name);
            scenes.Add(Tuple.Create(name, buildIndex, build));
        }
        internal static Action Builder(string name) { return scenes.Where(s => s.Item1 == name).Select(s => s.Item3).FirstOrDefault(); }

        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(scenes.Where(s => s.Item2 == sceneBuildIndex).Select(s => s.Item1).FirstOrDefault() ?? "#" + sceneBuildIndex);
        }
        /// <summary>
        /// Loads as LoadScene does and returns nothing, unlike Unity, which returns an
        /// AsyncOperation to track the load.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) { LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string _text = "";
        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                _text = value;
                if (!Engine.building) Engine.Log("text " + name + ": " + value);
            }
        }
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount { get { return fill; } set { fill = Math.Min(1, Math.Max(0, value)); } }
    }

    public class Button : Behaviour
    {
        bool _interactable = true;
        public bool interactable
        {
            get { return _interactable; }
            set
            {
                if (_interactable == value) return;
                _interactable = value;
                if (!Engine.building) Engine.Log("button " + name + (value ? " enabled" : " disabled"));
            }
        }
    }

    public class Slider : Behaviour
    {
        float _value, _max = 1;
        public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
        public float value { get { return _value; } set { _value = Math.Min(_max, Math.Max(0, value)); } }
    }
}
