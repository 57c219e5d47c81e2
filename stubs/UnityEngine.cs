// Stand-in for the Unity engine: only what the game's scripts call, and what the example needs to
// drive them. There is no rendering and no physics; frames, messages, coroutines and scenes run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => Mathf.Format(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => Mathf.Format(x, y, z);
    }

    /// <summary>Kept as Euler angles: the scripts only assign identity.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => "RGBA" + Mathf.Format(r, g, b, a);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        internal static float Angle(float a) => ((a % 360) + 360) % 360;
        internal static string Format(params float[] v) =>
            "(" + string.Join(", ", v.Select(f => f.ToString("0.###", CultureInfo.InvariantCulture))) + ")";
    }

    public static class Random
    {
        private static readonly System.Random _rng = new System.Random();
        public static int Range(int min, int max) => _rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>The frame's time times the time scale, fixed when the frame starts.</summary>
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 here; in Unity they give the real screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        /// <summary>
        /// Only button 0 reports, and only in the frame Engine.Swipe sets; Unity reports every
        /// button from the real pointer.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        private static bool Dead(Object o) => (object)o == null || o.destroyed;
        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once here, OnDestroy included, while Unity defers it to the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object o) => Engine.Destroy(o);
        /// <summary>Keeps the root of the given object, or of the script's object, across loads.</summary>
        public static void DontDestroyOnLoad(Object o) => Engine.Root(o is Component c ? c.gameObject : (GameObject)o).kept = true;
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A RectTransform among the types becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Other types in the list are ignored here; Unity adds a component for each.
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Add(this);
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            // Only Awake reaches scripts that become active; Unity also sends OnEnable and
            // OnDisable, which never run here.
            activeSelf = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that no active object carries gives null, and so does an undefined tag, for which
        /// Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    /// <summary>World values add the parent's position and angles to the local ones; no parent rotation.</summary>
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localEulerAngles;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Mathf.Angle(value.x), Mathf.Angle(value.y), Mathf.Angle(value.z)); }
        }
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }
        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
        }

        /// <summary>
        /// This adds to each Euler angle; Unity composes a quaternion rotation, which gives other
        /// angles once more than one axis turns.
        /// </summary>
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// There is no enabled flag, so every script on an active object gets its messages, whereas
        /// Unity skips disabled ones.
        /// </summary>
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity is stored but never moves the body, and gravity is never applied, unlike
        /// Unity's physics step.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool freezeRotation;
        /// <summary>Unity's default force mode over one fixed step, with a mass of 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public class Animation : Component
    {
        public string playing;
        public void CrossFade(string clip) => playing = clip;
    }

    public class Animator : Component
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string parameter, bool value) => bools[parameter] = value;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true after Play; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text; }

    /// <summary>Reads the Resources folder beside the program: .txt, .png and .wav files.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            Object asset = Path.GetExtension(file) switch
            {
                ".txt" => new TextAsset { text = File.ReadAllText(file) },
                ".png" => type == typeof(Sprite) ? new Sprite() : new Texture(),
                ".wav" => new AudioClip(),
                _ => null
            };
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.Load(index, null);
        /// <summary>
        /// An unknown name gives -1, which EndOfFrame takes as no pending load, so nothing loads;
        /// Unity reports an error.
        /// </summary>
        public static void LoadLevel(string name) => Engine.Load(Engine.SceneIndex(name), null);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.Load(index, new AsyncOperation());
        public static AsyncOperation LoadLevelAsync(string name) => Engine.Load(Engine.SceneIndex(name), new AsyncOperation());
        public static void OpenURL(string url) => Console.WriteLine("Application: opened " + url);
    }

    /// <summary>
    /// The engine's loop, driven by the example: scenes in build order, frames of 0.02 s, fixed
    /// steps of scaled time, messages and coroutines.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        private class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; }

        private static readonly List<(string name, Action build)> _scenes = new List<(string, Action)>();
        /// <summary>The live objects in the order made; read in place by lookups that change nothing.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static int _pendingScene = -1;
        private static AsyncOperation _pendingAsync;
        private static bool _building;
        private static int _frame;
        private static float _fixedTime;

        public static IEnumerable<GameObject> Objects => objects.ToList();
        public static int SceneCount => _scenes.Count;

        public static void AddScene(string name, Action build) => _scenes.Add((name, build));
        internal static int SceneIndex(string name) => _scenes.FindIndex(s => s.name == name);
        internal static void Add(GameObject go) => objects.Add(go);

        internal static AsyncOperation Load(int index, AsyncOperation async)
        {
            _pendingScene = index;
            _pendingAsync = async;
            return async;
        }

        internal static void Destroy(Object o)
        {
            if (o is GameObject go && !go.destroyed)
            {
                for (int i = go.transform.childCount - 1; i >= 0; i--) Destroy(go.transform.GetChild(i).gameObject);
                foreach (MonoBehaviour s in go.GetComponents<MonoBehaviour>())
                    if (s.awoken) Send(s, "OnDestroy");
                go.components.ForEach(c => c.destroyed = true);
                go.destroyed = true;
                go.transform.SetParent(null);
                objects.Remove(go);
            }
        }

        private static List<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        /// <summary>Awake for scripts on active objects that have had none, unless a scene is being built.</summary>
        internal static void Wake()
        {
            if (_building) return;
            foreach (MonoBehaviour s in Scripts().Where(s => !s.awoken))
            {
                s.awoken = true;
                Send(s, "Awake");
            }
        }

        /// <summary>Calls a message on a live, active script; an IEnumerator it returns runs as a coroutine.</summary>
        public static void Send(MonoBehaviour script, string message, params object[] args)
        {
            if (script.destroyed || !script.gameObject.activeInHierarchy) return;
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                if (method?.Invoke(script, args) is IEnumerator routine) StartCoroutine(script, routine);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception: " + e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        private static void Step(Routine r)
        {
            _routines.Remove(r);
            if (r.owner.destroyed) return;
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
                return;
            }
            r.frame = _frame;
            // A WaitForSeconds waits that many scaled seconds. Any other yielded value, an
            // IEnumerator or AsyncOperation included, resumes next frame, whereas Unity waits for
            // the nested routine or the load.
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            _routines.Add(r);
        }

        public static void Frame()
        {
            _frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour s in Scripts().Where(s => !s.started))
            {
                s.started = true;
                Send(s, "Start");
            }
            // Inside FixedUpdate, Time.deltaTime still holds the frame's value here; Unity returns
            // fixedDeltaTime there.
            for (_fixedTime += Time.deltaTime; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
                foreach (MonoBehaviour s in Scripts().Where(s => s.started)) Send(s, "FixedUpdate");
            foreach (MonoBehaviour s in Scripts().Where(s => s.started)) Send(s, "Update");
            foreach (Routine r in _routines.Where(r => r.frame < _frame && Time.time >= r.until).ToList()) Step(r);
            EndOfFrame();
        }

        /// <summary>A load takes effect at the end of the frame; an asynchronous one two frames on.</summary>
        private static void EndOfFrame()
        {
            // Progress grows by 0.5 per frame, 0.5 then 1, and the scene loads in the frame it
            // reaches 1; Unity's progress follows the real loading.
            if (_pendingScene < 0 || (_pendingAsync != null && (_pendingAsync.progress += 0.5f) < 1)) return;
            int index = _pendingScene;
            AsyncOperation async = _pendingAsync;
            _pendingScene = -1;
            foreach (GameObject go in Objects.Where(g => !Root(g).kept)) Destroy(go);
            _building = true;
            _scenes[index].build();
            _building = false;
            Wake();
            if (async != null) async.isDone = true;
        }

        internal static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>The finger goes down in one frame and up in the next.</summary>
        public static void Swipe(Vector3 from, Vector3 to)
        {
            Input.mousePosition = from;
            Input.down = true;
            Frame();
            Input.down = false;
            Input.mousePosition = to;
            Input.up = true;
            Frame();
            Input.up = false;
        }
    }
}
