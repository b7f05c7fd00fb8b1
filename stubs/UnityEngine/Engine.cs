// Stand-in for the Unity engine, written from what src/ calls and what the host in example/ needs to drive it.
// It draws nothing: it keeps the objects of a level, runs frames, coroutines and invokes, loads levels and keeps PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.tag = original.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                // Components are copied shallowly, so reference fields in a copy still point at
                // the original's objects; Unity's Instantiate points references inside the copied
                // hierarchy at the copies.
                Component d = (Component)c.MemberwiseClone();
                d.gameObject = copy;
                if (d is MonoBehaviour m) m.started = false;
                copy.components.Add(d);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>();
        public List<Component> components = new List<Component>();
        public Transform transform;
        public string tag;
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            // Every object gets a RectTransform here, whereas in Unity a plain new GameObject gets
            // a Transform.
            transform = AddComponent<RectTransform>();
            all.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        /// <summary>
        /// Matches whole names only; Unity's Find also takes a path such as Parent/Child.
        /// </summary>
        public static GameObject Find(string name) { return all.Find(g => g.name == name && g.activeInHierarchy); }

        public static GameObject FindGameObjectWithTag(string tag) { return all.Find(g => g.tag == tag && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent scale and rotation are ignored, whereas Unity's position applies both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.Find(t => t.gameObject.name == name); }
        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
    }

    public class RectTransform : Transform { }

    public class Camera : Component { }

    public class Sprite : Object { }

    public class MonoBehaviour : Component
    {
        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public double until; public int frame; public bool stopped; }
        class Call { public MonoBehaviour owner; public string name; public double at; }
        static List<Routine> routines = new List<Routine>();
        static List<Call> calls = new List<Call>();
        internal bool started;

        public void StartCoroutine(string methodName) { Begin(methodName, new object[0]); }
        public void StartCoroutine(string methodName, object value) { Begin(methodName, new object[] { value }); }

        void Begin(string methodName, object[] args)
        {
            Routine r = new Routine { owner = this, name = methodName, body = (IEnumerator)Run(this, methodName, args) };
            routines.Add(r);
            Resume(r);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Routine r in routines) if (r.owner == this && r.name == methodName) r.stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            calls.Add(new Call { owner = this, name = methodName, at = Time.now + time });
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) { r.stopped = true; return; }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.until = Time.now + (wait == null ? 0 : wait.seconds);
            r.frame = Time.frameCount;
        }

        // A yield resumes at a later frame; a wait, once that much scaled time has passed.
        internal static void Step()
        {
            foreach (Routine r in routines.ToArray())
                if (!r.stopped && r.owner.gameObject.activeInHierarchy && r.frame < Time.frameCount && Time.now >= r.until - 1e-6) Resume(r);
            routines.RemoveAll(r => r.stopped || !r.owner.gameObject.activeInHierarchy);
            foreach (Call c in calls.ToArray())
                if (Time.now >= c.at - 1e-6) { calls.Remove(c); Run(c.owner, c.name); }
        }

        internal static void Clear() { routines.Clear(); calls.Clear(); }

        internal static object Run(object target, string methodName, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : m.Invoke(target, args);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static List<Action> levels = new List<Action>();
        public static int loadedLevel;
        static int pending = -1;

        public static void LoadLevel(int index) { pending = index; }

        // One frame: load a pending level, Start what is new, Update what is started, step coroutines and invokes.
        public static void Frame()
        {
            if (pending >= 0)
            {
                GameObject.all.Clear();
                MonoBehaviour.Clear();
                loadedLevel = pending;
                pending = -1;
                levels[loadedLevel]();
            }
            Time.frameCount++;
            Time.now += Time.deltaTime;
            // No Awake or OnEnable is ever called, unlike Unity; only Start and Update are called.
            foreach (bool update in new[] { false, true })
                foreach (GameObject g in GameObject.all.ToArray())
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour m && g.activeInHierarchy && m.started == update)
                        {
                            m.started = true;
                            MonoBehaviour.Run(m, update ? "Update" : "Start");
                        }
            MonoBehaviour.Step();
            Input.keys.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame is a fixed 1/60 second of game time, whereas Unity's deltaTime is the
        /// measured frame time times the scale.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
        internal static double now;
        internal static int frameCount;
    }

    public static class Input
    {
        public static HashSet<string> keys = new HashSet<string>();
        public static bool GetKeyDown(string name) { return keys.Contains(name); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Ints in a plain file named by PLAYERPREFS, read at first use and written at each SetInt.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string file;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            file = Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "playerprefs.txt"));
            values = new Dictionary<string, int>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file)) values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
            return values;
        }

        public static int GetInt(string key)
        {
            int value;
            Values().TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, lines);
        }
    }

    public static class RectTransformUtility
    {
        // An overlay canvas of scale 1: a screen point is its world point.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        /// <summary>
        /// Compares exactly, whereas Unity's == on Vector3 allows a tiny difference.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four parts are zero here, whereas Unity's identity has w equal to 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }
}
