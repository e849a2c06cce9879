// Stand-in for the Unity engine's components and services that the game's scripts use: renderers,
// colliders and 2D raycasts, input fed by the host, animators with animation events, audio,
// particles, resources, player preferences, application and scene control, and logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Camera
    {
        /// <summary>
        /// Here main is one fixed camera that is never null, and its ScreenToWorldPoint returns the
        /// point unchanged; Unity finds the enabled camera tagged MainCamera and projects through
        /// it.
        /// </summary>
        public static Camera main { get; } = new Camera();

        /// <summary>Screen and world coordinates are the same here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The box is tested as axis-aligned and rotation is ignored, unlike Unity, where the
        /// collider turns with its transform.
        /// </summary>
        internal bool Holds(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position;
            float halfWidth = Math.Abs(size.x * scale.x) / 2, halfHeight = Math.Abs(size.y * scale.y) / 2;
            float x = centre.x + offset.x * scale.x, y = centre.y + offset.y * scale.y;
            return point.x >= x - halfWidth && point.x <= x + halfWidth && point.y >= y - halfHeight && point.y <= y + halfHeight;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the enabled box collider of an active object that holds the point, the newest first.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored, so only the origin point is tested; with a nonzero
            // direction Unity casts a ray along it, which this stub does not.
            foreach (UI.GridLayoutGroup group in Engine.behaviours.OfType<UI.GridLayoutGroup>().ToList())
                if (group.isActiveAndEnabled) group.Layout();
            foreach (BoxCollider2D box in Engine.behaviours.OfType<BoxCollider2D>().Reverse())
                if (box.isActiveAndEnabled && box.Holds(origin)) return new RaycastHit2D { collider = box };
            return new RaycastHit2D();
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> pendingTouches = new List<Touch>(), touches = new List<Touch>();
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>(), keys = new List<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// The mouse is never reported here: no button is ever down and the mouse position is
        /// always zero, whereas Unity reads the real mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>The host's finger: a touch that begins at the point during the next frame.</summary>
        public static void SimulateTouch(Vector2 position)
        {
            // A simulated touch only ever has the Began phase and lasts one frame; in Unity a
            // touch goes on through Moved, Stationary and Ended on later frames.
            pendingTouches.Add(new Touch { fingerId = pendingTouches.Count, position = position, phase = TouchPhase.Began });
        }

        public static void SimulateKey(KeyCode key) { pendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            touches.Clear(); touches.AddRange(pendingTouches); pendingTouches.Clear();
            keys.Clear(); keys.AddRange(pendingKeys); pendingKeys.Clear();
        }

        internal static void EndFrame() { touches.Clear(); keys.Clear(); }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        class AnimationEvent { public string parameter, method; public float seconds; }

        readonly List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] readonly List<Tuple<float, AnimationEvent>> playing = new List<Tuple<float, AnimationEvent>>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = string.Empty;
        public float speed = 1f;

        /// <summary>
        /// What a clip's animation event does: with a parameter, the method runs the given seconds
        /// (at speed 1) after that bool is set true; without one, that long after the animator starts
        /// playing. The method is sent to every script on this object, as Unity's events are.
        /// </summary>
        public void AddEvent(string parameter, float seconds, string method)
        {
            events.Add(new AnimationEvent { parameter = parameter, seconds = seconds, method = method });
        }

        void OnEnable() { Schedule(null); }

        void Schedule(string parameter)
        {
            foreach (AnimationEvent e in events.Where(e => e.parameter == parameter))
                playing.Add(Tuple.Create(Time.time, e));
        }

        void LateUpdate()
        {
            foreach (Tuple<float, AnimationEvent> p in playing.ToList())
            {
                if ((Time.time - p.Item1) * speed < p.Item2.seconds || destroyed) continue;
                playing.Remove(p);
                foreach (Component c in gameObject.components.ToList()) Engine.Call(c, p.Item2.method);
            }
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value) Schedule(name);
        }

        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        /// <summary>
        /// Play only records the state name that GetCurrentAnimatorStateInfo reports back; nothing
        /// here moves between states, whereas Unity's state machine follows its transitions, which
        /// parameters can trigger.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            // In this stub isPlaying stays true until Stop or Pause because no clip ever ends; in
            // Unity it turns false once a non-looping clip finishes.
            isPlaying = true;
            if (clip != null) Debug.Log("[Audio] " + name + " plays " + clip.name);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Resources
    {
        /// <summary>The folder that holds the game's Resources (placeholder art ships beside the program).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            Object o = (Object)Activator.CreateInstance(type);
            o.name = path;
            return o;
        }
    }

    /// <summary>
    /// Preferences kept in memory and saved to a file (path set by the host) at the end of each
    /// frame that changed them, and by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;
        static bool changed;

        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                changed = false;
                values.Clear();
                if (path == null || !File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string text = string.Join("\t", p.Skip(2));
                    values[p[1]] = p[0] == "i" ? (object)int.Parse(text, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
                }
            }
        }

        public static void Save()
        {
            changed = false;
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        internal static void SaveChanges() { if (changed) Save(); }

        static void Set(string key, object value) { values[key] = value; changed = true; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void DeleteKey(string key) { values.Remove(key); changed = true; }
        public static void DeleteAll() { values.Clear(); changed = true; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        public static void LoadLevel(string name) { Engine.LoadLater(name); }
        public static void LoadLevel(int index) { Engine.LoadLater(index); }

        /// <summary>Ends the host's program.</summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class QualitySettings
    {
        /// <summary>Only rendering depends on it, and nothing renders here.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadLater(sceneName); }
    }
}
