// Stand-in for the Unity engine: only the members that src/ and example/ call, and Engine, a small
// frame loop that plays the scene. Nothing is rendered, animated, heard or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Only a GameObject can be cloned here: its Transform and children are not copied, and the
        /// rotation is ignored. Unity can clone any Object, copies its hierarchy and applies the
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            foreach (var c in source.components.Skip(1))
                copy.Add((Component)c.MemberwiseClone());
            copy.transform.position = position;
            return copy as T;
        }

        public static void Destroy(Object obj, float t) => Engine.Later(t, obj.DestroyNow);

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        internal virtual void DestroyNow() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) =>
            all.FirstOrDefault(g => g.activeSelf && g.tag == tag);

        /// <summary>
        /// A method that no component has is skipped silently, unlike Unity, whose default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList())
                c.Call(methodName, value);
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 position;
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent) => parent.children.Add(this);

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class Canvas : Behaviour { }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame here lasts exactly 0.02 seconds, whereas Unity's deltaTime varies from frame
        /// to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// The maximum is never returned here, because NextDouble is below 1, unlike Unity, whose
        /// float Range includes its maximum.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Kept in memory for the process, as on a device across scenes.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>The editor's play mode: frames of Time.deltaTime, with Start, Update, coroutines and timed Destroys.</summary>
    public static class Engine
    {
        static readonly List<(float at, Action act)> timers = new List<(float, Action)>();

        internal static void Later(float seconds, Action act) => timers.Add((Time.time + seconds, act));

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
                Later((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }

        public static void NewScene()
        {
            GameObject.all.Clear();
            timers.Clear();
            Time.time = 0;
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
            {
                Time.time += Time.deltaTime;
                var due = timers.FindAll(t => t.at <= Time.time);
                timers.RemoveAll(t => t.at <= Time.time);
                due.ForEach(t => t.act());
                foreach (var b in GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                {
                    if (!b || !b.enabled)
                        continue;
                    // Only Start and Update are called, with no Awake, OnEnable or other messages
                    // that Unity sends.
                    if (!b.started)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
                    b.Call("Update");
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
