// Stand-in for the Unity engine's player loop: the lifecycle of behaviours (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable), coroutines, Invoke, deferred Destroy, Instantiate as a
// deep copy, and scenes built by builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static bool building;

        /// <summary>Every exception that a callback threw; as in Unity, it is logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested;
        public static int LoadedLevel = -1;
        public static string LoadedScene;
        public static float FrameTime = 0.02f;
        /// <summary>What a plug-in stand-in answers on the next frame, as a service answers later than the call.</summary>
        public static readonly List<Action> NextFrame = new List<Action>();

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed && !IsAsset(o)); } }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        internal static void Register(GameObject o) { objects.Add(o); }
        internal static void Register(Behaviour b) { behaviours.Add(b); }

        internal static bool IsAsset(GameObject o)
        {
            Transform t = o.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject.asset;
        }

        /// <summary>Takes a built object out of the scene: it becomes a prefab that only Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.asset = true;
            foreach (GameObject o in Tree(root))
            {
                objects.Remove(o);
                foreach (Behaviour b in o.components.OfType<Behaviour>()) behaviours.Remove(b);
            }
            return root;
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject o in Tree(child.gameObject)) yield return o;
        }

        static bool Active(GameObject o) { return !o.destroyed && o.activeInHierarchy && !IsAsset(o); }

        /// <summary>Brings the behaviours of an object (and its children) in line with its active state.</summary>
        internal static void Refresh(GameObject root, bool children = true)
        {
            if (building || root.destroyed) return;
            foreach (Component c in root.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken && Active(root)) { b.awoken = true; Call(b, "Awake"); }
                bool shouldLive = b.awoken && b.enabled && Active(root);
                if (shouldLive && !b.live) { b.live = true; Call(b, "OnEnable"); }
                else if (!shouldLive && b.live) { b.live = false; Call(b, "OnDisable"); }
                if (!Active(root)) foreach (Coroutine co in coroutines.Where(co => co.owner == b)) co.done = true;
            }
            if (children)
                foreach (Transform child in root.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m;
        }

        internal static void Call(object target, string name)
        {
            MethodInfo m = Method(target.GetType(), name);
            // The return value is dropped, so a Start or other message written as an IEnumerator
            // does not run as a coroutine here, as Unity would run it; only methods without
            // parameters are found.
            if (m != null) Guard(() => m.Invoke(target, null));
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogException(e);
            }
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, then destroys, saves changed preferences and loads a scene.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.BeginFrame();
            foreach (Action answer in NextFrame.ToList()) { NextFrame.Remove(answer); Guard(answer); }
            foreach (Behaviour b in behaviours.ToList())
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            // Each of these runs once per frame with the same step; Unity runs FixedUpdate on its
            // own fixed timestep, zero or more times per frame.
            foreach (string pass in new[] { "FixedUpdate", "Update" })
                foreach (Behaviour b in behaviours.ToList())
                    if (b.live && b.started && !b.destroyed) Call(b, pass);
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && c.Ready) Guard(c.Step);
                if (c.done) coroutines.Remove(c);
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.time) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (Behaviour b in behaviours.ToList())
                if (b.live && b.started && !b.destroyed) Call(b, "LateUpdate");
            Input.EndFrame();
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            PlayerPrefs.SaveChanges();
            if (pendingScene != null)
            {
                // The new scene runs its first frame before anything else can happen in it.
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
                Frame();
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += FrameTime) Frame();
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        /// <summary>
        /// Only OnDisable is sent; this stub never calls OnDestroy, whereas Unity calls it on each
        /// script it destroys.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                Behaviour b = c as Behaviour;
                if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
                c.destroyed = true;
                c.owner.components.Remove(c);
                behaviours.Remove(b);
                return;
            }
            foreach (GameObject child in Tree(go).ToList())
            {
                foreach (Behaviour b in child.components.OfType<Behaviour>())
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                foreach (Component c in child.components) { c.destroyed = true; behaviours.Remove(c as Behaviour); }
                child.destroyed = true;
                objects.Remove(child);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static void LoadLater(string name) { pendingScene = name; }

        internal static void LoadLater(int index) { pendingScene = scenes[index].Key; }

        /// <summary>Destroys the current scene and builds the named one through its registered builder.</summary>
        public static void LoadNow(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            // Old objects are marked destroyed with no OnDisable or OnDestroy, while Unity sends
            // both to the scripts of a scene it unloads.
            foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            LoadedLevel = index;
            LoadedScene = name;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (GameObject o in objects.ToList()) Refresh(o, false);
        }

        /// <summary>Clears every scene, builder and pending call, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            pendingScene = null;
            foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            scenes.Clear(); Errors.Clear(); NextFrame.Clear();
            QuitRequested = false;
            LoadedLevel = -1;
            Time.time = 0;
        }

        /// <summary>Instantiate: a deep copy whose references inside the copy point at the copy.</summary>
        internal static Object Clone(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                    if (pair.Key is Behaviour) ((Behaviour)pair.Value).isEnabled = ((Behaviour)pair.Key).enabled;
                }
            Refresh(copy);
            return component != null ? (Object)map[component] : copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            // The copy keeps the source's name; Unity appends "(Clone)" to the name of the copied
            // root.
            GameObject copy = new GameObject(source.name);
            copy.active = source.activeSelf;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        // Copies what Unity serializes: every field of the engine's own types, the public fields of
        // the game's types; dictionaries and [NonSerialized] fields keep the new instance's values.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's types are skipped even when marked
                    // [SerializeField], and readonly fields are copied; Unity copies the former
                    // and leaves the latter at the new instance's values.
                    if (f.IsNotSerialized || (!f.IsPublic && t.Assembly != engineAssembly)) continue;
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is UnityEngine.Events.UnityEventBase) return ((UnityEngine.Events.UnityEventBase)value).Copy(map);
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }
}
