// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement). It draws nothing: it keeps objects, components, tags and active
// state, and runs the player loop (Awake, Start, Update, FixedUpdate, OnGUI, coroutines, scene
// loads) on simulated time when the host calls Engine.Step. Only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scenes, frames, input and the log.</summary>
    public static class Engine
    {
        public static TextWriter Log = Console.Out;
        public static readonly List<string> Exceptions = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Action> later = new List<Action>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
        static string pendingScene;
        internal static int frame;
        internal static double time;
        internal static bool cloning;
        public static string CurrentScene { get; private set; }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Runs the action at the end of the next frame, after that frame's scene load.</summary>
        public static void Later(Action action) { later.Add(action); }

        /// <summary>The key reads as pressed (Input.GetKeyDown) during the next frame only.</summary>
        public static void PressKey(KeyCode key) { keysNextFrame.Add(key); }

        /// <summary>An object that is not in the scene (a prefab): no callbacks, not found by Find.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        /// <summary>Loads a scene now (the first scene); scripts use SceneManager.LoadScene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && !go.isAsset && !go.keep && go.transform.parent == null)
                {
                    Object.DestroyNow(go);
                }
            }
            CurrentScene = name;
            scenes[name]();
        }

        /// <summary>One frame of dt simulated seconds.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysNextFrame);
            keysNextFrame.Clear();
            List<Action> due = later;
            later = new List<Action>();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    CallLifecycle(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                // FixedUpdate runs exactly once per Step, whatever dt is. Unity runs it on its own
                // fixed timestep instead, which can mean zero or several calls in one frame.
                if (mb.started && mb.isActiveAndEnabled) CallLifecycle(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) CallLifecycle(mb, "Update");
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.lastFrame < frame && time >= co.resumeAt - 1e-6) co.MoveNext();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in Behaviours())
            {
                // OnGUI is called once per frame here. Unity calls it once for each GUI event,
                // which can mean several calls in a frame.
                if (mb.started && mb.isActiveAndEnabled) CallLifecycle(mb, "OnGUI");
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            foreach (Action action in due)
            {
                try { action(); } catch (Exception e) { Debug.LogException(e); }
            }
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Steps frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            double end = time + seconds - 1e-6;
            while (time < end) Step(dt);
        }

        /// <summary>Forgets every object, preference, key, coroutine and logged exception.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Object.DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            later.Clear();
            keysDown.Clear();
            keysNextFrame.Clear();
            pendingScene = null;
            CurrentScene = null;
            Exceptions.Clear();
            PlayerPrefs.DeleteAll();
            time = 0;
            frame = 0;
            Time.timeScale = 1;
            GUI.LastLabel = null;
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Every MonoBehaviour on an active object in the scene, in creation order.</summary>
        public static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
                }
            }
            return list;
        }

        /// <summary>Any object of the scene by name, inactive ones included (for the host).</summary>
        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => !o.destroyed && o.InScene && o.name == name);
        }

        /// <summary>Calls the named method on the script, with the arguments when it takes them, as SendMessage does.</summary>
        public static void SendMessage(MonoBehaviour target, string methodName, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName, args.Length) ?? FindMethod(target.GetType(), methodName, 0);
            if (m != null) Invoke(target, m, m.GetParameters().Length == 0 ? new object[0] : args);
        }

        /// <summary>Invokes a script method; an exception is logged and the frame goes on.</summary>
        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        public static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount) return m;
                }
            }
            return null;
        }

        static void CallLifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            object result = Invoke(mb, m, new object[0]);
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                CallLifecycle(mb, "Awake");
            }
        }

        internal static void Activated(GameObject go)
        {
            if (!go.InScene || cloning) return;
            foreach (Component c in go.components.ToList()) if (!c.destroyed && go.activeInHierarchy) Awake(c);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activated(child.gameObject);
            }
        }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            // A GameObject and its children are destroyed at once here. Unity only marks them and
            // destroys them after the current frame's update loop, so they still read as alive
            // until then. A Transform is only flagged as destroyed here, while Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is GameObject go) DestroyNow(go);
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else obj.destroyed = true;
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null)) parent.children.RemoveAll(x => ReferenceEquals(x, go.transform));
        }

        /// <summary>Keeps a root object (or a component's root object) through scene loads, as the engine does.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child object is ignored without any message here. Unity also keeps only root
            // objects, but it logs a warning when given a child.
            if (go != null && go.transform.parent == null) go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here. For a component, "original as GameObject" is
            // null and Clone fails. Unity clones the component's whole object and returns the copy
            // of that component.
            return (T)(Object)Cloner.Clone(original as GameObject);
        }
    }

    /// <summary>Instantiate: clones an object with its children and components, copying the fields the engine serializes.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Engine.cloning = true;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                Engine.cloning = false;
            }
            root.name = source.name + "(Clone)";
            if (root.activeInHierarchy) Engine.Activated(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            if (parent != null) copy.transform.SetParent(parent.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (Component c in source.components.Skip(1))
            {
                Component c2 = copy.AddComponent(c.GetType());
                map[c] = c2;
                pairs.Add(new KeyValuePair<Component, Component>(c, c2));
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>))) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            // Any other value is shared by reference, so a field holding an instance of a
            // serializable class points to the same instance in both copies. Unity's Instantiate
            // gives the clone its own copy of such an instance.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool keep;
        internal bool isAsset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            RectTransform t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && InScene && !Engine.cloning) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        static IEnumerable<GameObject> Live()
        {
            return Engine.objects.Where(o => !o.destroyed && o.InScene && o.activeInHierarchy).ToList();
        }

        public static GameObject Find(string name) { return Live().FirstOrDefault(o => o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Live().FirstOrDefault(o => o.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Vector3 position
        {
            // World position is just the sum of the local positions up the chain, and parent scale
            // and rotation are ignored. Unity applies the parent's rotation and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            // worldPositionStays is ignored and localPosition is kept, so the world position moves
            // with the new parent. Unity, when given true, adjusts localPosition to keep the world
            // position.
            if (parentTransform != null) parentTransform.children.RemoveAll(x => ReferenceEquals(x, this));
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

        Coroutine StartCoroutine(string methodName, object value, bool withValue)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, withValue ? 1 : 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            IEnumerator routine = Engine.Invoke(this, m, withValue ? new[] { value } : new object[0]) as IEnumerator;
            return routine == null ? null : Begin(routine, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(co);
            co.MoveNext();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.coroutines) if (co.owner == this && co.methodName == methodName) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines) if (co.owner == this) co.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly IEnumerator routine;
        internal bool done;
        internal int lastFrame;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal void MoveNext()
        {
            lastFrame = Engine.frame;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { done = true; return; }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays the routine. Any other yielded value resumes it on the
            // next frame, including a Coroutine. Unity waits for a yielded Coroutine to finish
            // first.
            resumeAt = wait == null ? 0 : Engine.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message)
        {
            Log("Error: " + message);
            Engine.Exceptions.Add(message == null ? "Null" : message.ToString());
        }

        public static void LogException(Exception e)
        {
            string first = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault() ?? string.Empty;
            Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + first.Trim());
            Engine.Exceptions.Add(e.GetType().Name + ": " + e.Message + " " + first.Trim());
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.time; } }
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends. Unity's
        /// PlayerPrefs are saved to disk.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// NextDouble is always below 1, so max itself is never returned. Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties, but not
        /// private [SerializeField] fields. Unity's JsonUtility writes public fields and
        /// [SerializeField] fields, and no properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class SystemInfo
    {
        static string id;

        /// <summary>Stable on the machine: a hash of its machine id (or its name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }
    public enum SystemLanguage { English, Turkish }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        /// <summary>
        /// The platform is fixed to LinuxPlayer here. Unity reports the platform the game is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>The system's language; the host may set it.</summary>
        public static SystemLanguage systemLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "tr" ? SystemLanguage.Turkish : SystemLanguage.English;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 unless the host changes it. In Unity these values
        /// report the real screen or window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        /// <summary>
        /// Components outside 0 to 1 are not clamped before the byte cast here. Unity clamps each
        /// component to 0..1 first.
        /// </summary>
        public static implicit operator Color32(Color c) { return new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255)); }
        public override string ToString() { return ((Color32)this).ToString(); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    /// <summary>Keeps its vertices and widths so the host can print what would be drawn.</summary>
    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();
        public float startWidth, endWidth;
        public bool useWorldSpace;

        public void SetVertexCount(int count)
        {
            while (positions.Count > count) positions.RemoveAt(positions.Count - 1);
            while (positions.Count < count) positions.Add(Vector3.zero);
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    /// <summary>Plays nothing: keeps the clips played, in order.</summary>
    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); Debug.Log("[audio stand-in] plays " + (clip ? clip.name : "nothing")); }
    }

    /// <summary>An orthographic camera 10 world units high on each side of the screen's middle.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public float orthographicSize = 10;
        /// <summary>
        /// This creates a camera that belongs to no GameObject and is never found by tag. Unity
        /// returns the first enabled camera tagged MainCamera, or null when there is none.
        /// </summary>
        public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = Screen.height / 2f / orthographicSize;
            // The camera is treated as sitting at the world origin. Unity also offsets the result
            // by the camera's own position.
            return new Vector3((p.x - Screen.width / 2f) / unit, (p.y - Screen.height / 2f) / unit, p.z);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of the last label drawn.</summary>
        public static string LastLabel;
        /// <summary>
        /// Nothing is drawn; the method only records the text. Unity renders the label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { LastLabel = text; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = string.Empty; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(Vector2 position) { this.position = position; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
