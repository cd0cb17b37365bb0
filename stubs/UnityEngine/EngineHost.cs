// Engine stand-in, the host's side: the frame loop that sends Unity messages, coroutines, Invoke timers,
// destruction and scene loads. The start program and the tests drive the engine through this class alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The whole simulated world is held in static lists: live objects, which behaviours are awake
    /// and started, coroutines, Invoke timers and a destroy queue. A host calls Reset, registers
    /// scenes, assets and the build order, loads a scene, then drives frames with Step, Run or
    /// RunUntil. Each Step raises FrameStarted, advances time and runs pending Starts. If the time
    /// scale is above zero, it then runs FixedUpdate and one physics step. After that come Update,
    /// coroutines, Invoke timers, LateUpdate, end-of-frame coroutines, queued destruction and any
    /// pending scene load.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly HashSet<Component> awake = new HashSet<Component>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<MonoBehaviour> startedOrder = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> timers = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<string> buildOrder = new List<string>();
        static int pendingScene = -1;
        static bool pendingAdditive;
        static AsyncOperation pendingOperation;

        /// <summary>The length of one step, in unscaled seconds.</summary>
        public static float FixedStep = 1f / 60f;
        /// <summary>True while new GameObjects are made as assets (prefabs): outside the scene, sent no messages.</summary>
        public static bool CreatingAssets;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Runs when a step begins, before any message; the host plays animator states from here.</summary>
        public static event Action FrameStarted;

        /// <summary>Empties the world and points Application.persistentDataPath (and PlayerPrefs) at dataFolder.</summary>
        public static void Reset(string dataFolder)
        {
            // Objects removed here get no OnDisable or OnDestroy, unlike leaving Play mode in
            // Unity, which sends them.
            foreach (GameObject go in live.ToList()) if (go.transform.parentField == null) DestroyNow(go, false);
            live.Clear(); awake.Clear(); toStart.Clear(); started.Clear(); startedOrder.Clear(); coroutines.Clear(); timers.Clear();
            destroyQueue.Clear(); sceneBuilders.Clear(); assets.Clear(); buildOrder = new List<string>();
            pendingScene = -1; pendingOperation = null; CreatingAssets = false; QuitRequested = false;
            FrameStarted = null;
            Time.Reset();
            // Random is seeded with 0 on every reset, so runs repeat, whereas Unity seeds it
            // differently at each start.
            Random.InitState(0);
            Input.Reset();
            Application.Reset(dataFolder);
            Directory.CreateDirectory(dataFolder);
            PlayerPrefs.Load();
        }

        /// <summary>Makes everything created inside the using block an asset (a prefab).</summary>
        public static IDisposable Assets()
        {
            CreatingAssets = true;
            return new Scope(() => CreatingAssets = false);
        }

        sealed class Scope : IDisposable
        {
            readonly Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() { end(); }
        }

        public static void SetBuildOrder(params string[] scenes) { buildOrder = scenes.ToList(); }
        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        /// <summary>Loads a scene of the build order at once, as the engine does for the first scene.</summary>
        public static void LoadScene(int index) { pendingScene = index; pendingAdditive = false; DoPendingLoad(); }

        public static void SetAnimatorState(Animator animator, string state, int layer = 0) { animator.Play(state, layer); }

        /// <summary>Runs one frame of FixedStep.</summary>
        public static void Step()
        {
            FrameStarted?.Invoke();
            // Every frame lasts exactly FixedStep of unscaled time, where Unity's frame times
            // vary.
            Time.Advance(FixedStep);
            RunStarts();
            // FixedUpdate and the physics step run once per frame, or not at all at a time scale
            // of zero. Unity runs as many fixed steps as the elapsed time needs.
            if (Time.timeScale > 0f)
            {
                ForEachBehaviour("FixedUpdate");
                Physics.Step();
                Resume(Phase.Fixed);
            }
            ForEachBehaviour("Update");
            Resume(Phase.Update);
            RunTimers();
            ForEachBehaviour("LateUpdate");
            Resume(Phase.EndOfFrame);
            RunDestroyQueue();
            DoPendingLoad();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FixedStep - 0.0001f);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the seconds run out; returns whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FixedStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        internal static IEnumerable<GameObject> LiveObjects() { return live.Where(g => !g.destroyed).ToList(); }
        internal static void Register(GameObject go) { live.Add(go); foreach (Transform c in go.transform.children) Register(c.gameObject); }
        internal static bool IsAwake(Component c) { return awake.Contains(c); }

        internal static Object FindAsset(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        internal static IEnumerable<Object> FindAssets(string folder)
        {
            string prefix = folder.TrimEnd('/') + "/";
            return assets.Where(p => folder == "" || p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || p.Key.Equals(folder, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value);
        }

        #region messages
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) if (!c.destroyed) WakeComponent(c);
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb)) { awake.Add(c); return; }
            if (awake.Add(c))
            {
                Call(mb, "Awake");
                if (!mb.destroyed && !started.Contains(mb)) toStart.Add(mb);
            }
            if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.enabledField && awake.Contains(mb)) Call(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                List<MonoBehaviour> batch = toStart.ToList();
                toStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || started.Contains(mb) || DestroyDue(mb)) continue;
                    if (!mb.enabledField || !mb.gameObject.activeInHierarchy) { toStart.Add(mb); continue; }
                    started.Add(mb);
                    startedOrder.Add(mb);
                    Call(mb, "Start");
                }
                if (toStart.All(mb => !mb.enabledField || !mb.gameObject.activeInHierarchy)) break;
            }
        }

        // A behaviour whose destruction (or its object's) is due this frame is not started, as a Destroy right after
        // Instantiate keeps the copy's Start from running in the engine.
        static bool DestroyDue(MonoBehaviour mb)
        {
            return destroyQueue.Any(e => e.Value <= Time.time + 0.00001f && (e.Key == (object)mb || e.Key is GameObject go && mb.transform.IsChildOf(go.transform)));
        }

        static void ForEachBehaviour(string message)
        {
            foreach (MonoBehaviour mb in startedOrder.ToList())
                if (!mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        /// <summary>Sends a message to every live, active behaviour that has it (OnApplicationQuit and the like).</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && awake.Contains(mb)) Call(mb, message, args);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argCount))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a Unity message on a behaviour if its class has it; an exception is logged, as the engine does.</summary>
        public static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            // A message may be declared without its parameter (OnLevelWasLoaded()); the engine then calls it without one.
            if (m == null && args.Length > 0 && (m = FindMethod(c.GetType(), name, 0)) != null) args = new object[0];
            if (m == null) return false;
            Invoke(c, m, args);
            return true;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args.Length == 0 ? null : args);
                // A message that returns IEnumerator runs as a coroutine, as in the engine.
                if (result is IEnumerator routine && target is MonoBehaviour owner) StartCoroutine(owner, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo one = FindMethod(c.GetType(), name, 1);
                MethodInfo none = FindMethod(c.GetType(), name, 0);
                if (one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    Invoke(c, one, new[] { value });
                else if (none != null)
                    Invoke(c, none, new object[0]);
                else if (one != null)
                    Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name);
                else continue;
                received = true;
            }
            return received;
        }

        /// <summary>
        /// Null serialized strings, arrays, lists and Serializable classes get empty values, as
        /// Unity's serializer gives them. Nested classes are created only through five levels,
        /// where Unity's serializer goes to ten.
        /// </summary>
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth < 5 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft)
                             && !typeof(Delegate).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System") && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        FillSerializedDefaults(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }
        #endregion

        #region destruction and scenes
        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj.destroyQueued) return;
            obj.destroyQueued = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroyQueue()
        {
            foreach (var entry in destroyQueue.ToList())
            {
                if (entry.Value > Time.time + 0.00001f) continue;
                destroyQueue.Remove(entry);
                if (!entry.Key.destroyed) DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj, bool messages = true)
        {
            if (obj is GameObject go)
            {
                if (messages && !go.IsAsset && go.activeInHierarchy) Sleep(go);
                DestroyTree(go, messages);
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses and
                // logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject, messages); return; }
                if (messages && c is MonoBehaviour mb && mb.enabledField && awake.Contains(mb) && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (messages && c is MonoBehaviour && awake.Contains(c)) Call(c, "OnDestroy");
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Component c in go.components.ToList())
            {
                if (messages && c is MonoBehaviour && awake.Contains(c)) Call(c, "OnDestroy");
                Forget(c);
            }
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject, messages);
            go.destroyed = true;
            live.Remove(go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            awake.Remove(c);
            if (c is MonoBehaviour mb)
            {
                if (started.Remove(mb)) startedOrder.Remove(mb);
                toStart.Remove(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
        }

        internal static int SceneIndex(string name)
        {
            return buildOrder.FindIndex(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static AsyncOperation RequestLoad(int index, bool additive)
        {
            if (index < 0 || index >= buildOrder.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingScene = index;
            pendingAdditive = additive;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void DoPendingLoad()
        {
            // A requested load finishes within the one frame that runs it, and a held load keeps
            // progress at 0 until activation is allowed. Unity instead reports 0.9 while
            // activation waits. The scene's contents come from its registered builder rather than
            // a scene file.
            if (pendingScene < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return;
            int index = pendingScene;
            AsyncOperation op = pendingOperation;
            pendingScene = -1;
            pendingOperation = null;
            if (!pendingAdditive)
            {
                foreach (GameObject go in live.ToList())
                    if (!go.destroyed && go.transform.parentField == null && !go.keptOnLoad) DestroyNow(go);
                foreach (var entry in destroyQueue.ToList()) if (entry.Key.destroyed) destroyQueue.Remove(entry);
                Application.loadedLevel = index;
                Application.loadedLevelName = buildOrder[index];
                Time.LevelLoaded();
            }
            if (sceneBuilders.TryGetValue(buildOrder[index], out Action build)) build();
            if (op != null) { op.isDone = true; op.progress = 1f; }
            if (!pendingAdditive) SendToAll("OnLevelWasLoaded", index);
        }
        #endregion

        #region coroutines and Invoke
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.waitFor = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested, null);
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.waitFor)
            {
                // WaitForEndOfFrame resumes right after LateUpdate with no rendering in between,
                // where Unity resumes it after the frame is rendered.
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= co.resumeAt - 0.00001f;
                case Coroutine c: return phase == Phase.Update && c.done;
                case AsyncOperation a: return phase == Phase.Update && a.isDone;
                case CustomYieldInstruction y: return phase == Phase.Update && !y.keepWaiting;
                default: return phase == Phase.Update && co.yieldFrame < Time.frameCount;
            }
        }

        static void Resume(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner && match(co)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string name;
            public float at;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
        {
            timers.Add(new InvokeTimer { owner = owner, name = name, at = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (name == null || t.name == name));
        }

        static void RunTimers()
        {
            foreach (InvokeTimer t in timers.ToList())
            {
                if (!timers.Contains(t) || Time.time < t.at - 0.00001f) continue;
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
                MethodInfo m = FindMethod(t.owner.GetType(), t.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                else Invoke(t.owner, m, new object[0]);
            }
        }
        #endregion
    }
}
