// A plain stand-in for the game engine, which can't be had here: only the members that src/ calls,
// plus the few that a host (example/) needs to build scenes and run frames. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This stub only sets the flag, while Unity also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// No Awake is called, here or by the frame loop in this file, while Unity calls Awake when
        /// a component is added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            // In this stub an earlier parent keeps the child in its list, and a null parent
            // throws; Unity moves the child, and SetParent(null) detaches it.
            this.parent = parent;
            parent.children.Add(this);
        }

        public void Translate(Vector3 translation) => position = position + translation;
        /// <summary>
        /// This stub finds only a direct child of exactly this name, while Unity also accepts a
        /// path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(child => child.gameObject.name == name);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        // What was played, for the host to let the player hear.
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Behaviour
    {
        public string state;
        /// <summary>
        /// This stub ignores the layer and the normalized time and keeps only the state name.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public enum KeyCode { W, A, S, D, E, Return, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => previous.Contains(key) && !held.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath;
        public static bool quitRequested;
        /// <summary>
        /// This stub only sets a flag for the host's loop, while Unity's Quit ends the running
        /// player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Random
    {
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)System.Random.Shared.NextDouble() * (maxInclusive - minInclusive);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The engine's own part, which the host drives: the scene's objects, the frame loop and the
    /// coroutines.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wait;
            public int frame;
        }

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
        }

        // Runs one frame with these keys held: Start before a behaviour's first Update, then Update
        // for those live at the frame's start and still live, then the coroutines that are due.
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.previous = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            List<Behaviour> live = objects.SelectMany(o => o.GetComponents<Behaviour>()).Where(b => b.isActiveAndEnabled).ToList();
            foreach (Behaviour behaviour in live.Where(b => b.isActiveAndEnabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (Behaviour behaviour in live.Where(b => b.isActiveAndEnabled))
            {
                Call(behaviour, "Update");
            }
            // A coroutine waits from the frame after it yields, goes on while its behaviour is
            // disabled, and ends when its object is deactivated.
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < Time.frameCount && (routine.wait -= deltaTime) <= 0)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext()) return;
            routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            routine.frame = Time.frameCount;
            routines.Add(routine);
        }

        static void Call(Behaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
