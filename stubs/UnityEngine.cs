// Stand-in for Unity's engine core (UnityEngine: Object, GameObject, Component, Transform,
// MonoBehaviour, Time, Input, Application, Camera), which can't be had here. It holds the members
// that src/ calls, and Engine, the small frame loop that the example program and the tests drive.
// Only rotation about z is modelled; there is no scale, rendering or sound output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { Engine.DestroyAfter(o, 0); }

        public static void Destroy(Object o, float t) { Engine.DestroyAfter(o, t); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also accepts a component
            // and copies its whole object.
            return ((GameObject)original).Clone(null);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Behaviours.Add(mb);
                if (activeInHierarchy) Engine.Wake(mb);
            }
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelfValue = activeSelfValue };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerZ = transform.localEulerZ;
            foreach (Component c in components.Where(c => !(c is Transform)).ToList())
            {
                Component cc = c.Copy();
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                copy.Attach(cc);
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal float localEulerZ;
        Vector3 local;

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            get { return parentTransform is null ? local : parentTransform.position + Turn(parentTransform.EulerZ, local); }
            set { local = parentTransform is null ? value : Turn(-parentTransform.EulerZ, value - parentTransform.position); }
        }

        internal float EulerZ { get { return (parentTransform is null ? 0 : parentTransform.EulerZ) + localEulerZ; } }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, EulerZ); }
            set { localEulerZ = value.eulerAngles.z - (parentTransform is null ? 0 : parentTransform.EulerZ); }
        }

        public void Rotate(Vector3 eulers) { localEulerZ += eulers.z; }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            float worldZ = EulerZ;
            if (!(parentTransform is null)) parentTransform.children.Remove(this);
            parentTransform = p;
            if (!(p is null)) p.children.Add(this);
            localEulerZ = worldZ - (p is null ? 0 : p.EulerZ);
            position = world;
        }

        public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        static Vector3 Turn(float degrees, Vector3 v)
        {
            if (degrees == 0) return v;
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new KeyValuePair<float, Action>(Engine.time + time, () =>
            {
                if (this) Engine.Send(this, methodName);
            }));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so required components are not added, unlike Unity, which adds them
        /// when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 here, whereas Unity's deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>
        /// At most one touch exists, and GetTouch ignores its index; Unity tracks several fingers.
        /// </summary>
        public static int touchCount { get { return Engine.CurrentTouch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index) { return Engine.CurrentTouch.Value; }

        public static Vector3 mousePosition
        {
            get { return Engine.CurrentTouch.HasValue ? (Vector3)Engine.CurrentTouch.Value.position : Vector3.zero; }
        }

        /// <summary>
        /// The button number is ignored: any fed touch in its Began phase counts as a press, while
        /// Unity reads the real mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return Engine.CurrentTouch.HasValue && Engine.CurrentTouch.Value.phase == TouchPhase.Began;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.PendingScene = name; }

        public static bool isLoadingLevel { get { return Engine.PendingScene != null; } }

        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>
        /// The URL is only printed; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open url: " + url); }

        public static string persistentDataPath
        {
            // The folder comes from UNITY_PERSISTENT_DATA_PATH or defaults to save, and it is
            // created on each read; Unity gives a fixed per-platform folder.
            get { System.IO.Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; }
        }

        public static NetworkReachability internetReachability { get { return Engine.Reachability; } }
    }

    public class Camera : Behaviour
    {
        public const float Width = 800, Height = 480;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go is null ? null : go.GetComponent<Camera>();
            }
        }

        float PixelsPerUnit { get { return Height / 2 / orthographicSize; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Width / 2) / PixelsPerUnit, c.y + (p.y - Height / 2) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Width / 2 + (p.x - c.x) * PixelsPerUnit, Height / 2 + (p.y - c.y) * PixelsPerUnit, p.z - c.z);
        }
    }

    /// <summary>
    /// The frame loop that Unity runs on the phone: scene loads, the script messages, the fed
    /// touch, rigidbody motion, Invoke and timed Destroy. The example program and the tests drive it.
    /// </summary>
    public static class Engine
    {
        public static Action<string> Print = Console.WriteLine;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName;
        public static string PendingScene;
        public static bool QuitRequested;
        public static int Frame;
        public static float time;
        public static int Errors;
        public static string DataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "save";
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static Touch? CurrentTouch;

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<float, Action>> Invokes = new List<KeyValuePair<float, Action>>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static bool building;

        /// <summary>The objects of the running scene, and those kept across loads, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return Scene; } }

        /// <summary>Drops every object and pending call, and seeds Random, as a fresh start of the game.</summary>
        public static void Reset(int seed = 1)
        {
            foreach (GameObject go in Scene.ToList()) Remove(go);
            Scene.Clear(); Behaviours.Clear(); Invokes.Clear(); destroys.Clear();
            SceneName = PendingScene = null;
            QuitRequested = false;
            Frame = 0; time = 0; Errors = 0;
            CurrentTouch = null;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Random.rng = new System.Random(seed);
            Social.signedIn = false;
        }

        /// <summary>Takes a prefab out of the scene: it is kept only to be copied by Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            Scene.Remove(go);
            Behaviours.RemoveAll(mb => mb.gameObject == go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
            return go;
        }

        /// <summary>One frame: pending load, Start, FixedUpdate, rigidbodies, Invokes, Update, Destroys.</summary>
        public static void Step()
        {
            if (PendingScene != null) LoadNow();
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (!mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.started && Live(mb)) Send(mb, "FixedUpdate");
            foreach (Rigidbody2D body in Active<Rigidbody2D>().ToList())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            time += Time.deltaTime;
            // Due Invokes run before Update, so that a level load they start is seen by this
            // frame's Updates, as a load in progress is on the phone.
            foreach (KeyValuePair<float, Action> call in Invokes.Where(i => i.Key <= time + 0.0001f).ToList())
            {
                Invokes.Remove(call);
                call.Value();
            }
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.started && Live(mb)) Send(mb, "Update");
            foreach (KeyValuePair<float, Object> d in destroys.Where(d => d.Key <= time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                Remove(d.Value);
            }
            Frame++;
        }

        static void LoadNow()
        {
            string name = PendingScene;
            foreach (GameObject go in Scene.Where(g => g.transform.parent is null && !g.keep).ToList()) Remove(go);
            int first = Scene.Count;
            building = true;
            try { Scenes[name](); }
            finally { building = false; }
            SceneName = name;
            PendingScene = null;
            foreach (GameObject go in Scene.Skip(first).Where(g => g.transform.parent is null).ToList())
                if (go.activeInHierarchy) Activated(go);
        }

        /// <summary>The components of type T on the scene's active objects, in creation order.</summary>
        internal static IEnumerable<T> Active<T>()
        {
            return Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Activated(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (Transform child in go.transform.children.ToList()) Activated(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled) Send(mb, "OnEnable");
        }

        internal static void DestroyAfter(Object o, float t)
        {
            destroys.Add(new KeyValuePair<float, Object>(time + t, o));
        }

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
                foreach (Component c in go.components.ToList()) Remove(c);
                go.destroyed = true;
                Scene.Remove(go);
                if (!(go.transform.parentTransform is null)) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) Behaviours.Remove(mb);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e)
            {
                // As on the phone, an exception in a script is logged and the frame goes on.
                Errors++;
                Print("error in " + type.Name + "." + message + ": " + e.InnerException);
            }
        }
    }
}
