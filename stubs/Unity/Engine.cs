// Stand-in for the Unity engine: the player loop. The host (example/ or a test) sets the paths, builds the first
// scene and calls Frame() over and over; each frame drains the main-thread SynchronizationContext (await
// continuations), runs Start/Update/LateUpdate by name, steps coroutines, Invoke timers and tweens, loads a
// requested scene and carries out deferred Destroy calls, in Unity's order.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Folder that Resources.Load reads (src/Resources copied beside the build).</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Application.persistentDataPath.</summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "foodstall");
        public static string Version = "1.0.0";
        /// <summary>Seconds per frame for a simulated clock; 0 follows the real clock.</summary>
        public static float SimulatedStep;
        public static event Action<LogType, string> Logged;

        public static bool QuitRequested { get; private set; }
        public static bool HasQuit { get; private set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Action> updaters = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>The object a tap landed on, until the end of the next frame.</summary>
        internal static GameObject touched;
        static MainThreadContext context;
        static Thread mainThread;
        static Stopwatch clock;
        static bool paused;
        static MonoBehaviour runner;
        internal static int pendingIO;
        internal static string pendingScene;
        internal static AsyncOperation pendingSceneOp;

        internal class Invocation { public string method; public float at; public float repeat; }

        /// <summary>Makes the calling thread the main thread. Call once before building the first scene.</summary>
        public static void Init()
        {
            mainThread = Thread.CurrentThread;
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            clock = Stopwatch.StartNew();
            Directory.CreateDirectory(PersistentDataPath);
        }

        internal static bool IsMainThread => Thread.CurrentThread == mainThread;

        internal static MonoBehaviour Runner
        {
            get
            {
                if (runner == null)
                {
                    var go = new GameObject("[Engine]");
                    Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<MonoBehaviour>();
                }
                return runner;
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (HasQuit) return;
            if (SimulatedStep > 0)
            {
                // A simulated clock does not move while a web request is out, so replies land at the same game time
                // on any machine.
                var wait = Stopwatch.StartNew();
                while (Volatile.Read(ref pendingIO) > 0 && wait.ElapsedMilliseconds < 30000) Thread.Sleep(1);
                // Nor does it run more than ten times faster than the real one, so work on other threads (an SDK's
                // callback, a Task.Delay) keeps its place in game time on a busy machine.
                while (clock.Elapsed.TotalSeconds * 10 < Time.time + SimulatedStep) Thread.Sleep(1);
                // With a simulated step, unscaledTime follows the simulated clock and so does
                // WaitForSecondsRealtime, while realtimeSinceStartup keeps the wall clock.
                Time.Advance(SimulatedStep, clock.Elapsed.TotalSeconds);
            }
            else
            {
                Time.Advance((float)(clock.Elapsed.TotalSeconds - Time.realtimeSinceStartup), clock.Elapsed.TotalSeconds);
            }
            // In the background the clock runs on, but nothing else does.
            if (paused) return;

            context.Drain();

            foreach (var b in behaviours.ToArray())
            {
                if (!Live(b) || b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whatever Time.fixedDeltaTime says,
            // whereas Unity runs it zero or more times per frame to keep a fixed timestep.
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "FixedUpdate");
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "Update");
            foreach (var u in updaters.ToArray()) Guard(u);
            StepCoroutines(false);
            RunInvokes();
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "LateUpdate");
            StepCoroutines(true);
            keysDown.Clear();
            touched = null;

            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.Load(scene);
                if (pendingSceneOp != null) { pendingSceneOp.Finish(); pendingSceneOp = null; }
            }

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }

            if (QuitRequested)
            {
                foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit");
                HasQuit = true;
            }
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !HasQuit)
            {
                Frame();
                if (SimulatedStep <= 0) Thread.Sleep(15);
            }
        }

        /// <summary>Runs frames until the condition holds or the game time runs out; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 30)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end || HasQuit) return condition();
                Frame();
                if (SimulatedStep <= 0) Thread.Sleep(15);
            }
            return true;
        }

        /// <summary>The phone app going to the background (true) or coming back (false).</summary>
        public static void Pause(bool paused)
        {
            Engine.paused = paused;
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationPause", paused);
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void RequestQuit() => QuitRequested = true;

        internal static void Write(LogType type, string message) => Logged?.Invoke(type, message);

        static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void OnUpdate(Action a) => updaters.Add(a);
        internal static void RemoveUpdate(Action a) => updaters.Remove(a);

        internal static void Post(Action a)
        {
            if (context == null) a(); else context.Post(_ => a(), null);
        }

        /// <summary>Runs a coroutine on the engine's own object, from any thread.</summary>
        public static void StartOnRunner(IEnumerator routine)
        {
            if (IsMainThread) Runner.StartCoroutine(routine);
            else Post(() => Runner.StartCoroutine(routine));
        }

        internal static void IOStarted() => Interlocked.Increment(ref pendingIO);
        internal static void IOEnded() => Interlocked.Decrement(ref pendingIO);

        #region objects and messages

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static IEnumerable<GameObject> Roots() => roots.Where(r => !r.destroyed).ToList();
        internal static IEnumerable<GameObject> AllObjects() => Roots().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject).ToList();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            return methods[(type, name, args)] = m;
        }

        internal static bool Call(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return false;
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && name == "Start") ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static bool Send(MonoBehaviour c, string name, object[] args)
        {
            var m = Find(c.GetType(), name, args.Length) ?? Find(c.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                Call(b, "Awake");
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                var g = t.gameObject;
                if (g != go && !g.activeSelf) continue;
                if (g.activeInHierarchy != active) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (active)
                    {
                        if (!c.awoken) Awaken(c);
                        else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                    }
                    else if (c.awoken && c is MonoBehaviour m)
                    {
                        if (m.enabled) Call(m, "OnDisable");
                        foreach (var co in m.coroutines) co.stopped = true;
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                var all = go.transform.SelfAndDescendants().Reverse().ToList();
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToArray())
                        Retire(c, active && t.gameObject.activeInHierarchy);
                foreach (var t in all) t.gameObject.destroyed = true;
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform takes its whole GameObject here, whereas Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Retire(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Retire(Component c, bool active)
        {
            if (c is MonoBehaviour m && m.awoken)
            {
                if (active && m.enabled) Call(m, "OnDisable");
                Call(m, "OnDestroy");
                foreach (var co in m.coroutines) co.stopped = true;
                m.invokes.Clear();
                behaviours.Remove(m);
            }
            c.destroyed = true;
        }

        #endregion

        #region coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.stopped || co.owner.destroyed) { End(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); End(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { End(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void End(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.stopped || co.owner.destroyed) { End(co); continue; }
                bool ready;
                switch (co.wait)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && Time.time >= co.resumeAt; break;
                    case AsyncOperation op: ready = !endOfFrame && op.isDone; break;
                    case Coroutine other: ready = !endOfFrame && other.done; break;
                    // A yielded WaitForFixedUpdate falls into this default case and resumes after
                    // the next frame's Update, not right after FixedUpdate as in Unity.
                    default: ready = !endOfFrame && Time.frameCount > co.frame; break;
                }
                if (ready) Step(co);
            }
        }

        static void RunInvokes()
        {
            foreach (var b in behaviours.ToArray())
            {
                foreach (var inv in b.invokes.ToArray())
                {
                    if (b.destroyed || Time.time < inv.at || !b.invokes.Contains(inv)) continue;
                    if (inv.repeat < 0) b.invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, 0.0001f);
                    if (!Call(b, inv.method)) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        #endregion

        #region instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is GameObject go) return CloneTree(go, parent, worldPositionStays);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObject, parent, worldPositionStays);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            if (original is ScriptableObject so)
            {
                var copy = (Object)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            return original;
        }

        static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            copy.name = original.name + "(Clone)";
            foreach (var t in copy.transform.SelfAndDescendants()) t.gameObject.isAsset = false;
            if (parent != null)
            {
                var pos = original.transform.position;
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
                if (worldPositionStays) copy.transform.position = pos;
            }
            else AddRoot(copy);
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, true) { layer = original.layer, tag = original.tag };
            copy.activeSelfValue = original.activeSelfValue;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children)
            {
                if (child.destroyed) continue;
                var cc = CopyObject(child.gameObject, map);
                cc.transform.parentValue = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is string || type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
            if (v is Array a)
            {
                var e = type.GetElementType() ?? typeof(object);
                var copy = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), e, map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) copy.Add(CopyValue(item, e, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(v, copy, map);
                return copy;
            }
            // Any other class is carried over by reference, so the original and the clone share
            // one instance. That includes a dictionary or a class without [Serializable] or a
            // parameterless constructor. Unity does not serialize such a field, so its clone keeps
            // its own freshly constructed value.
            return v;
        }

        #endregion

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback cb, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public void Drain()
            {
                int n = queue.Count;
                while (n-- > 0 && queue.TryDequeue(out var item))
                {
                    try { item.cb(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
