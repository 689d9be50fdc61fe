// Stand-in for the game engine (namespaces UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// only the members the game's scripts call, plus Engine, the frame loop, trigger zones and scene
// loading that the example drives. It renders nothing and has no physics.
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
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only GameObjects are accepted here: a component or sprite fails the cast, unlike
            // Unity, where Destroy removes any Object.
            GameObject o = (GameObject)obj;
            Engine.After(o, t, () => Engine.Remove(o));
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            // Adding a component calls no Awake or OnEnable here; its Start waits for the next
            // frame. Unity instead calls Awake at once on an active object.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Copies the components' fields and the children; the copy starts at the root.
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            foreach (Component c in components.Skip(1))
            {
                Component field = c.CopyTo(copy);
                if (field is MonoBehaviour b) b.started = false;
                copy.components.Add(field);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                GameObject childCopy = child.gameObject.Copy();
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which only returns
        /// components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).GetComponentInChildren<T>();
            return found;
        }

        internal Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.After(gameObject, time, () => Send(methodName), this, methodName); }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.by == this); }
        public bool IsInvoking(string methodName) { return Engine.timers.Exists(t => t.by == this && t.method == methodName); }
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(gameObject, routine); }
        public static void print(object message) { Console.WriteLine(message); }

        // Messages go by name to private methods too; an exception is printed and the game goes on.
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("error: " + e.InnerException.Message);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            // The local offset is kept, so the world position moves with the new parent, unlike
            // Unity's parent setter, which keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Positions only add offsets; parent rotation and scale do not exist here, unlike
            // Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class Collider : Component { }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class Sprite : Object { }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public override string ToString() { return $"({r}, {g}, {b}, {a})"; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> entries = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return entries.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { entries[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return entries.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { entries[key] = value; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address, where Unity would open it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// One scene at a time. A frame is 0.02 s of scaled time: Start, OnTriggerStay for each zone
    /// the bus is in, Update, then due invokes, coroutine resumes and delayed destroys.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<GameObject> zones = new List<GameObject>();
        public static Collider bus;
        public static Action<string> build;
        public static bool quit;
        internal static string activeScene, sceneToLoad;
        internal static double now;
        internal static readonly List<(GameObject owner, double due, Action action, MonoBehaviour by, string method)> timers = new List<(GameObject, double, Action, MonoBehaviour, string)>();

        public static void Frame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Active().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            if (Time.timeScale != 0)
                foreach (GameObject zone in zones.ToArray())
                    Trigger(zone, "OnTriggerStay");
            foreach (MonoBehaviour b in Active().Where(b => b.started))
                b.Send("Update");
            foreach (var timer in timers.Where(t => t.due <= now + 1e-6).ToList())
                if (timers.Remove(timer)) timer.action();
            if (sceneToLoad != null) Load(sceneToLoad);
        }

        static MonoBehaviour[] Active()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray();
        }

        public static void Enter(GameObject zone)
        {
            bus.transform.position = zone.transform.position;
            zones.Add(zone);
            Trigger(zone, "OnTriggerEnter");
        }

        public static void Leave(GameObject zone)
        {
            zones.Remove(zone);
            Trigger(zone, "OnTriggerExit");
        }

        static void Trigger(GameObject zone, string message)
        {
            if (zone.activeInHierarchy)
                foreach (MonoBehaviour b in zone.GetComponents<MonoBehaviour>()) b.Send(message, bus);
        }

        // Removes every object and has the example build the named scene; statics carry over.
        public static void Load(string scene)
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            zones.Clear();
            timers.Clear();
            activeScene = scene;
            sceneToLoad = null;
            Console.WriteLine("scene: " + scene);
            build(scene);
        }

        internal static void After(GameObject owner, double delay, Action action, MonoBehaviour by = null, string method = null) { timers.Add((owner, now + delay, action, by, method)); }

        internal static void Resume(GameObject owner, IEnumerator routine)
        {
            // A yield other than WaitForSeconds gets no delay. A routine started in Start or
            // Update therefore resumes in that same frame's timer pass, unlike Unity, which
            // resumes it on the next frame.
            if (routine.MoveNext())
                After(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }

        internal static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            timers.RemoveAll(t => t.owner == o);
            for (int i = 0; i < o.transform.childCount; i++) Remove(o.transform.GetChild(i).gameObject);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Text : Component
    {
        public string text;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
