// Stand-in for the Unity engine, which cannot be had here: only the members that src/ and example/ call.
// A scene of objects and components, a frame loop (Engine.Frame), Invoke and coroutines on scaled or real time; no physics, input or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, unscaledDeltaTime;
        internal static double scaled, real; // summed in double, so that 90 frames of 1/60 s reach 1.5 s
        public static float time => (float)scaled;
    }

    /// <summary>
    /// Fixed at 160; Unity reports the device's screen density, or 0 when it is unknown.
    /// </summary>
    public static class Screen { public static float dpi = 160; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class Random { static readonly System.Random random = new System.Random(); public static int Range(int min, int max) => random.Next(min, max); }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for this process only, whereas Unity's PlayerPrefs persist between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>Set by Quit, so that the host can end.</summary>
        public static bool quitRequested;
        /// <summary>
        /// Only sets a flag; Unity's Application.Quit closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class WaitForSeconds { internal float seconds; internal bool real; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float seconds) : base(seconds) => real = true; }

    /// <summary>The host's side: the scene, a new one, and one frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal record Timer(MonoBehaviour owner, bool real, double due, Action run, bool routine);
        internal static readonly List<Timer> timers = new List<Timer>();

        public static void NewScene()
        {
            foreach (var g in scene) Component.Destroy(g);
            scene.Clear();
        }

        /// <summary>A template for Instantiate: no part of the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            scene.Remove(g);
            return g;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.scaled += Time.deltaTime;
            Time.real += Time.unscaledDeltaTime = seconds;
            Each(b => b.Call("Update"));
            for (Timer t; (t = timers.Where(t => (t.real ? Time.real : Time.scaled) >= t.due).OrderBy(t => t.due).FirstOrDefault()) != null;)
            {
                timers.Remove(t);
                t.run();
            }
            Each(b => { }); // Start for what this frame activated, before a host's click
            scene.RemoveAll(g => g.destroyed);
        }

        static void Each(Action<MonoBehaviour> f)
        {
            foreach (var b in scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
            {
                if (!b.gameObject.activeSelf || b.gameObject.destroyed) continue;
                if (!b.started) { b.started = true; b.Call("Start"); }
                f(b);
            }
        }
    }

    public class GameObject
    {
        public string name;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        /// <summary>
        /// Only sets the flag; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method of that name, private too, on each component.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, Component.Any);
                // A method found on no component is skipped silently, whereas Unity's SendMessage
                // reports an error by default when nothing receives it.
                m?.Invoke(c, m.GetParameters().Length > 0 ? new[] { value } : null);
            }
        }
    }

    public class Component
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>A copy of the original's object with copies of its components, in the scene at that position.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            var from = original.gameObject;
            var copy = new GameObject(from.name);
            // MemberwiseClone copies fields shallowly, so references to the original's components
            // are kept, where Unity points them at the copies; no Awake runs.
            copy.components = from.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (var c in copy.components)
            {
                c.gameObject = copy;
                if (c is MonoBehaviour b) b.started = false;
            }
            copy.transform.position = position;
            return (T)copy.components[from.components.IndexOf(original)];
        }

        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            Engine.timers.RemoveAll(t => t.owner.gameObject == obj);
        }

        public static T[] FindObjectsOfType<T>() =>
            Engine.scene.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        /// <summary>
        /// Angles add up without limit; Unity keeps eulerAngles within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 angles) => eulerAngles = eulerAngles + angles;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal object Call(string method) => GetType().GetMethod(method, Any, null, Type.EmptyTypes, null)?.Invoke(this, null);

        public void Invoke(string methodName, float time)
        {
            if (!gameObject.destroyed) Engine.timers.Add(new Engine.Timer(this, false, Time.scaled + time, () => Call(methodName), false));
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        /// <summary>Runs the routine to its first yield now, then on from each wait when it is due.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (gameObject.destroyed || !routine.MoveNext()) return;
            // Only WaitForSeconds yields work here: yield return null or other instructions, which
            // Unity accepts, fail this cast.
            var wait = (WaitForSeconds)routine.Current;
            var due = (wait.real ? Time.real : Time.scaled) + wait.seconds;
            Engine.timers.Add(new Engine.Timer(this, wait.real, due, () => StartCoroutine(routine), true));
        }

        public void StopAllCoroutines() => Engine.timers.RemoveAll(t => t.owner == this && t.routine);
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false again; in Unity it does once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Collider2D : Component { }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component { public int pixelDragThreshold = 10; }
}
