// Part of a plain stand-in for the Unity engine (not Unity): the frame loop, the lifecycle messages,
// scenes and the engine's static services (Application, Time, Input, PlayerPrefs, Debug, Cursor, Screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between the scripts: it keeps the objects, runs the frames and calls the
    /// messages by name as Unity does. The host registers the scenes and runs the frames.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static int building;
        static bool quitRequested;

        public const float FrameTime = 1f / 60f;

        /// <summary>Set once Application.Quit has run the OnApplicationQuit messages.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Runs at the start of each frame's input phase, after Start and FixedUpdate: the host sends mouse messages there.</summary>
        public static event Action BeforeUpdate;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal sealed class BuildScope : IDisposable
        {
            public void Dispose() { building--; }
        }

        /// <summary>Objects made inside this scope wait for Activate before any message, as a scene's objects do while it loads.</summary>
        public static IDisposable Building() { building++; return new BuildScope(); }

        internal static void Register(GameObject go)
        {
            roots.Add(go);
            go.activated = building == 0;
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToList())
                if (!root.destroyed)
                    foreach (GameObject go in root.SelfAndDescendants(true)) yield return go;
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            return AllObjects().SelectMany(go => go.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }

        // ---- lifecycle ----

        public static void Activate(GameObject root)
        {
            List<GameObject> all = root.SelfAndDescendants(true).ToList();
            foreach (GameObject go in all) go.activated = true;
            foreach (GameObject go in all)
                if (go.activeInHierarchy && !go.destroyed) Wake(go);
        }

        static void Wake(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.EngineAwake();
                    if (b is MonoBehaviour m) Call(m, "Awake");
                }
                if (b.enabledField && !b.onEnableCalled && !b.destroyed && go.activeInHierarchy) Enable(b);
            }
        }

        static void Enable(Behaviour b)
        {
            b.onEnableCalled = true;
            b.EngineEnable();
            if (b is MonoBehaviour m) Call(m, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            b.onEnableCalled = false;
            b.EngineDisable();
            if (b is MonoBehaviour m) Call(m, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.activated && c.gameObject.activeInHierarchy && c is Behaviour) Wake(c.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.activated) return;
            if (nowActive)
            {
                foreach (GameObject g in go.SelfAndDescendants(false).ToList()) Wake(g);
                return;
            }
            foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.onEnableCalled) Disable(b);
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabledField) Wake(b.gameObject);
            else if (b.onEnableCalled) Disable(b);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name if the script has it, logging an exception as Unity does; a returned IEnumerator runs as a coroutine.</summary>
        public static bool Call(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args.Length == 0 ? null : args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // ---- frames ----

        /// <summary>Runs one frame of 1/60 s: Start, FixedUpdate, input, Update, triggers, invokes, coroutines, LateUpdate, destroys and loads.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            MovieTexture.Advance(FrameTime);

            foreach (MonoBehaviour m in Live<MonoBehaviour>())
                if (!m.started && m.isActiveAndEnabled && !m.destroyed) { m.started = true; Call(m, "Start"); }

            // FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity runs
            // it on its own fixed step instead, zero or more times per frame.
            if (Time.timeScale > 0)
                foreach (MonoBehaviour m in Live<MonoBehaviour>())
                    if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "FixedUpdate");

            BeforeUpdate?.Invoke();

            foreach (Behaviour b in Live<Behaviour>())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                b.EngineUpdate();
                if (b is MonoBehaviour m && m.started) Call(m, "Update");
            }

            Physics.Triggers();

            foreach (MonoBehaviour m in Live<MonoBehaviour>())
                foreach (MonoBehaviour.Invocation i in m.invokes.ToList())
                {
                    if (m.destroyed || i.at > Time.time || !m.invokes.Contains(i)) continue;
                    if (i.rate > 0) i.at += i.rate; else m.invokes.Remove(i);
                    Call(m, i.method);
                }

            foreach (MonoBehaviour m in Live<MonoBehaviour>())
                foreach (Coroutine c in m.coroutines.ToList())
                    if (!c.done && !m.destroyed && m.gameObject.activeInHierarchy && Ready(c)) Step(c);

            foreach (MonoBehaviour m in Live<MonoBehaviour>())
                if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "LateUpdate");

            EndOfFrame();
            Input.EndFrame();
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is Coroutine other) return other.done;
            if (c.waitingOn is AsyncOperation op) return op.isDone;
            if (c.waitingOn is WaitForSeconds) return Time.time >= c.resumeAt;
            return true;
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    c.stack.Clear();
                }
                if (c.done) return;
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); return; }
                    continue;
                }
                object current = top.Current;
                c.waitingOn = current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
                if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }

            foreach (AsyncOperation op in loads.ToList())
            {
                // Unlike Unity, where progress follows the real loading work, progress here climbs
                // by a fixed 0.3 each frame. Traced from 0, it reads 0.3, then 0.6, then 0.9, so
                // with allowSceneActivation left true the scene loads in the third frame's end.
                // With it false, progress holds at 0.9, as in Unity.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress > 0.89f) op.progress = 0.9f;
                if (op.progress == 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }

            // Unlike Unity, Quit does not end the program. The messages run at the end of the
            // frame and HasQuit is set, but frames keep running until the host stops calling
            // Frame.
            if (quitRequested && !HasQuit)
            {
                foreach (MonoBehaviour m in Live<MonoBehaviour>()) Call(m, "OnApplicationQuit");
                PlayerPrefs.Save();
                HasQuit = true;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = go.SelfAndDescendants(true).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                foreach (GameObject g in all) g.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.onEnableCalled) Disable(b);
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                m.CancelInvoke();
                if (m.awoken) Call(m, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static AsyncOperation RequestSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }

        /// <summary>Unloads every object not kept with DontDestroyOnLoad, builds the named scene and wakes its objects.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in roots.ToList())
                if (!root.persistent) DestroyNow(root);
            Application.loadedLevelName = name;
            List<GameObject> before = roots.ToList();
            using (Building()) build();
            foreach (GameObject root in roots.Except(before).ToList()) Activate(root);
        }

        internal static void RequestQuit() { quitRequested = true; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>Saves and PlayerPrefs go here: the folder named by UNITY_PERSISTENT_DATA_PATH, else ./PersistentData.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity picks a folder by platform and by the project's company and product names.
                // Here the path comes from the environment variable or the working folder, and the
                // folder is created on each read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The project's Assets folder: UNITY_DATA_PATH, else ./Assets.</summary>
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Assets") : path;
            }
        }

        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestSceneAsync(name); }

        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Keys and mouse as the host sets them: a key set down counts as pressed in the next frame only.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>
        /// The setter is public so the host can move the mouse, while Unity's mousePosition is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }

    /// <summary>Preferences kept in the file PlayerPrefs.txt in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            string[] kv = line.Split('\t');
                            if (kv.Length == 2) values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                        }
                }
                return values;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once. Unity writes preferences only on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            if (values == null) return;
            File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    /// <summary>The log goes to standard error, so standard output stays what the player sees.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// The hotspot and mode are ignored; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { texture = t; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>A display with a fixed list of modes; the window starts at 1280x720, not full screen.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen;

        public static Resolution[] resolutions
        {
            get
            {
                int[,] modes = { { 800, 600 }, { 1024, 768 }, { 1280, 600 }, { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
                Resolution[] list = new Resolution[modes.GetLength(0)];
                for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = modes[i, 0], height = modes[i, 1] };
                return list;
            }
        }

        /// <summary>
        /// The new size is applied at once. Unity applies a resolution switch only when the current
        /// frame has finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The level starts at 2 whatever the project's quality settings say.
        /// </summary>
        static int level = 2;
        public static int GetQualityLevel() { return level; }
        /// <summary>
        /// applyExpensiveChanges is ignored, and the index is stored as given.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene; the scripts only import this namespace and load scenes through Application.</summary>
    public struct Scene { }
}
