// Stand-in for the Unity engine's player loop (the host): the life-cycle messages in Unity's order,
// coroutines, Invoke, Destroy at the end of the frame, Instantiate, scenes, and the Time, Input,
// Screen, Application, Debug, PlayerPrefs and Resources services. The start drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Runs a fixed-step imitation of Unity's player loop over static lists of objects, behaviours,
    /// coroutines, delayed calls and pending destroys. Frame advances the clock by one physics step
    /// and starts new behaviours. It then sends FixedUpdate, Update and LateUpdate, resuming the
    /// matching coroutines after each, runs due Invokes, destroys queued objects, loads a requested
    /// scene and ends the input frame. Messages are found by name through reflection. During
    /// BeginBuild/EndBuild and Instantiate, Awake and OnEnable wait until the whole tree exists.
    /// </summary>
    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Host
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        public static string ActiveSceneName = "";
        /// <summary>Every Debug line goes here; the start prints them, tests collect them.</summary>
        public static event Action<LogType, string> onLog;
        public static readonly List<Action> preUpdateHooks = new List<Action>(), updateHooks = new List<Action>(), fixedHooks = new List<Action>();
        public static event Action onReset;
        public static bool quitRequested;

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingSceneOp;
        static int suspend;
        static GameObject holder;

        class InvokeEntry { public MonoBehaviour target; public string method; public float at; }

        public static void Log(LogType type, string message) { onLog?.Invoke(type, message); }

        #region objects
        internal static void Register(GameObject go) { all.Add(go); }
        internal static bool IsHolder(GameObject go) { return go == holder; }

        /// <summary>Prefabs live under this inactive root: never awake, cloned by Instantiate.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (holder == null)
                {
                    holder = new GameObject("<prefabs>");
                    holder.sceneName = DontDestroyScene;
                }
                return holder.transform;
            }
        }

        internal static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(go.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            return list;
        }

        /// <summary>Every live object, roots in creation order, each tree depth first.</summary>
        public static List<GameObject> AllObjects()
        {
            return all.Where(g => g.transform.parent == null && !g.destroyed).SelectMany(Tree).ToList();
        }

        internal static IEnumerable<T> ActiveComponents<T>()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
        }

        /// <summary>An object by name, or by name and some of its ancestors' names in order ("PotView/btn_close").</summary>
        public static GameObject Find(string path)
        {
            // In Unity each name in a path must be the direct parent of the next. Here the earlier
            // names only need to appear among the ancestors in this order, with other levels
            // allowed between them. So "PotView/btn_close" also finds btn_close two levels under
            // PotView.
            string[] parts = path.Split('/');
            return AllObjects().FirstOrDefault(g =>
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) return false;
                int i = parts.Length - 2;
                for (Transform t = g.transform.parent; t != null && i >= 0; t = t.parent)
                    if (t.name == parts[i]) i--;
                return i < 0;
            });
        }
        #endregion

        #region life cycle
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }

        /// <summary>Calls a message by name; an exception is logged and does not reach the caller, as in Unity.</summary>
        internal static object Invoke(object target, string name, object arg, bool returnValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (!returnValue && r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Call(object target, string name, object arg = null) { Invoke(target, name, arg, false); }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (FindMethod(mb.GetType(), name) != null) { found = true; Call(mb, name, value); }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (suspend == 0 && c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (suspend > 0 || was == go.activeInHierarchy) return;
            foreach (var g in Tree(go))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!was && g.activeInHierarchy) Activate(mb);
                    else if (was) Deactivate(mb);
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || suspend > 0 || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Objects built between these two calls wake together, like a loaded scene.</summary>
        public static void BeginBuild() { suspend++; }
        public static void EndBuild()
        {
            if (--suspend == 0) Wake(AllObjects());
        }

        static void Wake(List<GameObject> objects)
        {
            foreach (var g in objects)
                if (g.activeInHierarchy)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Activate(mb);
        }
        #endregion

        #region instantiate and destroy
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            suspend++;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            clone.name = src.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (--suspend == 0) Wake(Tree(clone));
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            map[src] = g;
            map[src.transform] = g.transform;
            g.m_Active = src.m_Active;
            g.tag = src.tag;
            g.layer = src.layer;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform._parent = g.transform;
                g.transform.children.Add(cc.transform);
            }
            return g;
        }

        static readonly object Skip = new object();

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields; references into the
        /// cloned hierarchy are pointed at their copies.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object v = CloneValue(f.GetValue(src), f.FieldType, map);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CloneValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (typeof(Delegate).IsAssignableFrom(type)) return Skip;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (type.IsValueType || v is string) return v;
            if (v is Array arr)
            {
                Type et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), et, map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) copy.Add(CloneValue(item, et, map));
                return copy;
            }
            // A cloned event starts with no listeners at all, whereas Unity's Instantiate carries
            // over the persistent listeners set in the Inspector.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract) return Skip;
            object obj = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, obj, map);
            return obj;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            // Destroying a Transform, directly or through Destroy, which ends here, destroys its
            // whole GameObject. Unity refuses to destroy a Transform and logs an error.
            if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
            if (go == null)
            {
                var mb = obj as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                obj.destroyed = true;
                (obj as Component)?.gameObject.components.Remove((Component)obj);
                return;
            }
            var tree = Tree(go);
            foreach (var g in tree)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Deactivate(mb);
            foreach (var g in tree)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken) Call(mb, "OnDestroy");
            foreach (var g in tree)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }
        #endregion

        #region coroutines and invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static void Resume(Func<object, bool> ready)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && ready(co.waitFor) && (co.waitFor is WaitForEndOfFrame || co.yieldFrame < Time.frameCount))
                {
                    if (co.waitFor is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) continue;
                    Step(co);
                }
            coroutines.RemoveAll(c => c.done);
        }

        static bool ReadyInUpdate(object w)
        {
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).WaitDone();
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && match(co)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour mb)
        {
            invokes.RemoveAll(i => i.target == (object)mb);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-4f < i.at || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                Call(i.target, i.method);
            }
        }
        #endregion

        #region frame loop and scenes
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            return pendingSceneOp = new AsyncOperation();
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var root in all.Where(g => g.transform.parent == null && g.sceneName != DontDestroyScene).ToList())
                DestroyNow(root);
            ActiveSceneName = name;
            BeginBuild();
            // Scenes are C# builders registered by name, not scene files. An unregistered name
            // throws KeyNotFoundException here, where Unity logs an error and loads nothing.
            scenes[name]();
            EndBuild();
        }

        static void ForEachStarted(string message)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message) != null) Call(mb, message);
        }

        /// <summary>One frame of Unity's player loop; every frame holds one physics step.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // The clock moves by exactly fixedDeltaTime each frame, whatever the wall time, where
            // Unity uses the real time between frames. At 0.02 s, Run(1) makes 50 frames and one
            // second of game time.
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            foreach (var mb in behaviours.ToList())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            ForEachStarted("FixedUpdate");
            foreach (var hook in fixedHooks.ToList()) hook();
            Resume(w => w is WaitForFixedUpdate);
            foreach (var hook in preUpdateHooks.ToList()) hook();
            ForEachStarted("Update");
            Resume(ReadyInUpdate);
            RunInvokes();
            foreach (var hook in updateHooks.ToList()) hook();
            ForEachStarted("LateUpdate");
            Resume(w => w is WaitForEndOfFrame);
            foreach (var d in destroyQueue.ToList())
                if (d.Value <= Time.time + 1e-4f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
                // The operation completes at the end of the frame that requested it, and a
                // coroutine waiting on it resumes in the next frame's Update. Unity's
                // LoadSceneAsync finishes only in a later frame.
                pendingSceneOp.isDone = true;
            }
            Input.EndFrame();
            // Quitting only sets a flag. The frame finishes, OnApplicationQuit is sent,
            // PlayerPrefs are saved and Run stops, but the process itself keeps running.
            if (quitRequested)
            {
                foreach (var mb in behaviours.ToList()) Call(mb, "OnApplicationQuit");
                PlayerPrefs.Save();
            }
        }

        /// <summary>Runs frames for the given game time, stopping early when the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        /// <summary>Back to a fresh process: every object destroyed, clocks and input cleared, PlayerPrefs re-read.</summary>
        public static void Reset()
        {
            foreach (var root in all.Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
            holder = null;
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            quitRequested = false;
            ActiveSceneName = "";
            Time.time = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Load();
            onReset?.Invoke();
        }
        #endregion
    }

    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { Escape = 27, A = 97, D = 100, W = 119 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The input the start's driver gives: the mouse button, touches and keys of this frame.</summary>
    public static class Input
    {
        static bool mouseHeld;
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 can be held; any other button always reads false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Count) throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static void SetMouse(bool held) { mouseHeld = held; }
        /// <summary>Sets this frame's touches; the phases after it follow on their own (Began to Stationary,
        /// Ended removed).</summary>
        public static void SetTouches(params Touch[] now) { touches.Clear(); touches.AddRange(now); }
        public static Touch[] Touches { get { return touches.ToArray(); } }
        /// <summary>A key pressed for one frame.</summary>
        public static void PressKey(KeyCode key) { keysHeld.Add(key); keysDown.Add(key); }

        internal static void EndFrame()
        {
            keysHeld.ExceptWith(keysDown);
            keysDown.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++)
            {
                Touch t = touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touches[i] = t;
            }
        }
        internal static void Clear() { mouseHeld = false; keysHeld.Clear(); touches.Clear(); EndFrame(); }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// A fixed, writable size. Setting orientation does not swap width and height as a device
        /// would.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player }
    public static class Application
    {
        static string persistent;
        /// <summary>Where PlayerPrefs and the game's files go; set it before the first use (tests use a
        /// temporary folder). Default: PERSISTENT_DATA_PATH, else a folder in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                    persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PorkGame");
                return persistent;
            }
            set { persistent = value; Directory.CreateDirectory(value); }
        }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Fixed to LinuxPlayer whatever system runs the program, where Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string identifier = "com.pork.game";
        public static void Quit() { Host.quitRequested = true; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name, not Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object message) { Host.Log(LogType.Log, Str(message)); }
        public static void LogFormat(string format, params object[] args) { Host.Log(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Host.Log(LogType.Warning, Str(message)); }
        public static void LogError(object message) { Host.Log(LogType.Error, Str(message)); }
        public static void LogErrorFormat(string format, params object[] args) { Host.Log(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception e) { Host.Log(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath; written by Save and when the game quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Prefs { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            prefs = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

        static void Set(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return Prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            JsonElement e;
            return Prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }
        public static void DeleteAll() { Prefs.Clear(); }
    }

    /// <summary>Loads from the Resources folder beside the program, and the objects the start registers.</summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { registered[path] = asset; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (registered.TryGetValue(path, out o) && o && type.IsInstanceOfType(o)) return o;
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // An unregistered path is read from disk anew on each call, so two loads give two
            // distinct objects, where Unity returns the same loaded asset. Types other than text,
            // Texture2D and Sprite give null.
            byte[] bytes = File.ReadAllBytes(file);
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(bytes) { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D) || type == typeof(Sprite))
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                tex.LoadImage(bytes);
                return type == typeof(Texture2D) ? (Object)tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            return null;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public virtual bool isDone { get { return done; } set { done = value; } }
        /// <summary>Web operations block here until their answer is in, so a request completes between
        /// two frames.</summary>
        internal virtual bool WaitDone() { return isDone; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public Scene(string name) { this.name = name; }
        /// <summary>
        /// Only "entry" and "main" have build indices, 0 and 1, and every other name gives -1,
        /// whereas Unity takes the index from the build settings.
        /// </summary>
        public int buildIndex { get { return name == "entry" ? 0 : name == "main" ? 1 : -1; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Host.ActiveSceneName); }
        /// <summary>The scene loads at the end of this frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.RequestScene(sceneName); }
    }
}
