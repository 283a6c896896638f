// A plain stand-in for the Unity engine, which can't be had here; it is not Unity's code. It holds
// only the members that the game's scripts call, and the small frame loop (EngineLoop) that a host
// drives. It renders nothing and simulates no physics: contacts come from the host as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>Takes a GameObject out of the scene at once.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is removed here, and at once. A component passed in is left in
            // place, unlike Unity, which removes that component and completes any destruction
            // after the current frame's updates.
            if (obj is GameObject go)
            {
                go.SetActive(false);
                GameObject.scene.Remove(go);
            }
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false)
        {
            return GameObject.scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls a method by name, private ones too, as the engine's messages do.</summary>
        internal object Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = m?.GetParameters().Length == 1 ? new[] { value } : null;
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void StartCoroutine(string methodName)
        {
            EngineLoop.Run((IEnumerator)Call(methodName));
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Run(Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // Every behaviour gets the call even when the object is inactive, and a name found on
            // none of them is silently skipped. Unity sends no messages to inactive objects and,
            // by default, logs an error when no receiver exists.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                b.Call(methodName, value);
            }
        }

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag no object has simply finds nothing here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    /// <summary>A position, and a rotation about z in degrees (0 to 360); children don't follow it.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers)
        {
            Vector3 e = localEulerAngles + eulers;
            localEulerAngles = new Vector3(e.x, e.y, (e.z % 360 + 360) % 360);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            double a = localEulerAngles.z * Math.PI / 180;
            // Only this transform's own z angle is used, whereas Unity's TransformDirection
            // applies the full world rotation, parents included.
            return new Vector3((float)(direction.x * Math.Cos(a) - direction.y * Math.Sin(a)), (float)(direction.x * Math.Sin(a) + direction.y * Math.Cos(a)), direction.z);
        }
    }

    /// <summary>
    /// The host's side: Frame once a frame, Clear before a new scene. Each frame runs Awake and Start
    /// once for new behaviours of active objects, Update on active ones, then the coroutines and
    /// Invoke timers, which wait in scaled time.
    /// </summary>
    public static class EngineLoop
    {
        class Routine
        {
            public IEnumerator steps;
            public float wait;
        }

        static readonly List<Routine> routines = new List<Routine>();

        internal static void Run(IEnumerator steps)
        {
            Routine r = new Routine { steps = steps };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        static bool Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                return false;
            }
            r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        public static void Frame(float seconds, bool mouseHeld)
        {
            Input.wasHeld = Input.held;
            Input.held = mouseHeld;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            Routine[] waiting = routines.ToArray();
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                b.Call("Update");
            }
            foreach (Routine r in waiting)
            {
                r.wait -= Time.deltaTime;
                if (r.wait <= 0 && !Step(r))
                {
                    routines.Remove(r);
                }
            }
        }

        public static void Clear()
        {
            GameObject.scene.Clear();
            routines.Clear();
            Input.held = Input.wasHeld = false;
            Time.timeScale = 1;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    /// <summary>Button 0 alone: the finger, fed by the host each frame.</summary>
    public static class Input
    {
        internal static bool held, wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    /// <summary>Kept in memory for the process; a key never set reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>There is no browser here: the URL is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
