// Part of the plain stand-in for the Unity engine: the runtime that the host drives (scenes, frames, life cycle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances game time by exactly this step, so deltaTime is always 0.02 and time
        /// moves in fixed steps. In Unity both follow the real frame time.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<AudioSource> playing = new List<AudioSource>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        static int? pendingLoad;
        static bool building;
        internal static long frame;
        internal static double now;

        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            all.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); playing.Clear(); destroys.Clear(); scenes.Clear();
            keysNext.Clear(); keysNow.Clear();
            pendingLoad = null; building = false; frame = 0; now = 0; QuitRequested = false;
            // A fixed seed makes every run draw the same random numbers, unlike Unity, which seeds
            // from the clock at startup.
            Random.InitState(Random.DefaultSeed);
            Time.timeScale = 1f;
            PlayerPrefs.Drop();
            Application.ClearLogHandlers();
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        internal static void RequestLoad(int index) => pendingLoad = index;

        public static void LoadScene(int index)
        {
            pendingLoad = null;
            if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Scene " + index + " couldn't be loaded because it has not been registered."); return; }
            foreach (var g in all.Where(g => g.tr.parent is null && !g.persistent && !g.destroyed).ToList()) DestroyNow(g);
            routines.RemoveAll(r => r.done);
            building = true;
            try { build(); } finally { building = false; }
            foreach (var g in all.ToList()) SyncObject(g);
            DueDestroys(); // what Awake destroyed goes before any Start, as at the end of the engine's loading frame
        }

        public static void Frame()
        {
            frame++;
            now = frame * (double)(decimal)FrameTime; // exact multiples of the step
            keysNow = keysNext; keysNext = new HashSet<KeyCode>();
            foreach (var a in playing.ToList()) a.Advance(FrameTime);
            foreach (var b in behaviours.ToList())
                if (!b.started && b.onEnabled && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, b.lc.start) is IEnumerator e) StartRoutine(b, e);
                }
            // FixedUpdate runs exactly once a frame here, unlike Unity, which runs it zero or more
            // times a frame on its own timestep.
            Phase(l => l.fixedUpdate);
            Phase(l => l.update);
            foreach (var r in routines.ToList()) if (!r.done && Ready(r)) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (var inv in invokes.Where(i => i.regFrame < frame && i.due <= now + 1e-6).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                var m = MethodsNamed(inv.owner.GetType(), inv.name).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m is null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Call(inv.owner, m);
            }
            Phase(l => l.lateUpdate);
            // Called once a frame here, unlike Unity, which calls OnGUI for each GUI event, at
            // least layout and repaint.
            Phase(l => l.onGUI);
            keysNow.Clear();
            DueDestroys();
            if (pendingLoad is int i) LoadScene(i);
        }

        static void DueDestroys()
        {
            foreach (var d in destroys.Where(d => d.due <= now + 1e-6).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void RunFor(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end && !QuitRequested) Frame();
        }

        public static void PressKey(KeyCode key) => keysNext.Add(key);
        public static IEnumerable<GameObject> Roots => all.Where(g => !g.destroyed && !g.prefab && g.tr.parent is null).ToList();
        public static GameObject FindAny(string name) => Walk(false).FirstOrDefault(g => g.name == name);
        public static void MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            go.prefab = true;
        }

        internal static IEnumerable<GameObject> Walk(bool activeOnly)
        {
            IEnumerable<GameObject> Visit(GameObject g)
            {
                if (g.destroyed || activeOnly && !g.self) yield break;
                yield return g;
                foreach (var k in g.tr.kids.ToList()) foreach (var x in Visit(k.go)) yield return x;
            }
            return Roots.SelectMany(Visit);
        }
        static bool InPrefab(GameObject g) => g.tr.root.go.prefab;

        // life cycle
        internal sealed class LifeCycle { internal MethodInfo awake, onEnable, start, fixedUpdate, update, lateUpdate, onGUI, onDisable, onDestroy; }
        static readonly Dictionary<Type, LifeCycle> cycles = new Dictionary<Type, LifeCycle>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] MethodsNamed(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var c = t; c is object && c != typeof(MonoBehaviour); c = c.BaseType)
                list.AddRange(c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            return methods[(t, name)] = list.ToArray();
        }
        static LifeCycle For(Type t)
        {
            if (cycles.TryGetValue(t, out var lc)) return lc;
            MethodInfo M(string n) => MethodsNamed(t, n).FirstOrDefault(m => m.GetParameters().Length == 0);
            return cycles[t] = new LifeCycle
            {
                awake = M("Awake"), onEnable = M("OnEnable"), start = M("Start"), fixedUpdate = M("FixedUpdate"), update = M("Update"),
                lateUpdate = M("LateUpdate"), onGUI = M("OnGUI"), onDisable = M("OnDisable"), onDestroy = M("OnDestroy")
            };
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m is null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Phase(Func<LifeCycle, MethodInfo> pick)
        {
            foreach (var b in behaviours.ToList())
            {
                var m = pick(b.lc ??= For(b.GetType()));
                if (m is object && b.started && b.onEnabled && !b.destroyed) Call(b, m);
            }
        }

        internal static void Refresh(GameObject g)
        {
            if (building) return;
            SyncObject(g);
            foreach (var k in g.tr.kids.ToList()) Refresh(k.go);
        }
        static void SyncObject(GameObject g) { foreach (var mb in g.comps.OfType<MonoBehaviour>().ToList()) Sync(mb); }

        internal static void Sync(MonoBehaviour b)
        {
            if (building || b.destroyed || b.go is null || b.go.destroyed || InPrefab(b.go)) return;
            var lc = b.lc ??= For(b.GetType());
            if (!b.go.activeInHierarchy)
            {
                StopRoutines(b);
                if (b.onEnabled) { b.onEnabled = false; Call(b, lc.onDisable); }
                return;
            }
            if (!b.awoken) { b.awoken = true; Call(b, lc.awake); }
            bool want = b.on && b.go.activeInHierarchy && !b.destroyed;
            if (want && !b.onEnabled) { b.onEnabled = true; Call(b, lc.onEnable); }
            else if (!want && b.onEnabled) { b.onEnabled = false; Call(b, lc.onDisable); }
        }

        // coroutines and invokes
        internal sealed class Invocation { internal MonoBehaviour owner; internal string name; internal double due; internal long regFrame; }

        internal static void AddInvoke(MonoBehaviour b, string name, float time) =>
            invokes.Add(new Invocation { owner = b, name = name, due = now + time, regFrame = frame });

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e)
        {
            if (e is null) return null;
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = b };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour b) { foreach (var r in routines) if (r.owner == (object)b) r.done = true; }

        static bool Ready(Coroutine r)
        {
            if (r.owner.destroyed) { r.done = true; return false; }
            if (r.afterFrame >= frame || now + 1e-6 < r.until) return false;
            return r.waitOn is null || r.waitOn.isDone;
        }

        static void Step(Coroutine r)
        {
            while (!r.done)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.done = true; return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) r.done = true;
                    continue;
                }
                var y = top.Current;
                r.afterFrame = frame; r.until = 0; r.waitOn = null;
                // Any other yielded value, null included, resumes on the next frame, unlike Unity,
                // where WaitForEndOfFrame resumes within the same frame.
                switch (y)
                {
                    case IEnumerator nested: r.stack.Push(nested); continue;
                    // Game time ignores timeScale, so a timeScale of 0 does not hold this wait,
                    // unlike Unity.
                    case WaitForSeconds w: r.until = now + w.seconds; break;
                    case WWW w: r.waitOn = w; break;
                }
                return;
            }
        }

        // destruction
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            destroys.Add((obj, now + Math.Max(t, 0f)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                var tree = new List<GameObject>();
                void Collect(GameObject x) { tree.Add(x); foreach (var k in x.tr.kids) Collect(k.go); }
                Collect(g);
                foreach (var x in tree)
                    foreach (var mb in x.comps.OfType<MonoBehaviour>().ToList()) Finish(mb);
                foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
                g.tr.parentTr?.kids.Remove(g.tr);
                g.tr.parentTr = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Finish(mb);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Finish(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            var lc = mb.lc ??= For(mb.GetType());
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, lc.onDisable); }
            if (mb.awoken) Call(mb, lc.onDestroy);
            mb.destroyed = true;
            StopRoutines(mb);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.now;
        public static float realtimeSinceStartup => (float)Engine.now;
        /// <summary>
        /// Stored only, since deltaTime, time and the waits ignore it. In Unity a value of 0 stops
        /// time and makes deltaTime 0.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only Escape exists; Unity's KeyCode lists every key, with Escape also 27.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysNow.Contains(key);
        /// <summary>
        /// Always 0, unlike Unity, which reports the touches on the screen.
        /// </summary>
        public static int touchCount => 0;
    }

    public enum RuntimePlatform { Android = 11 }
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void ClearLogHandlers() => logMessageReceived = null;
        internal static void RaiseLog(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);

        /// <summary>
        /// Always Android on any machine, unlike Unity, which reports where the player runs.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>
        /// Writes the address to standard output instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static string persistentDataPath
        {
            get
            {
                // Comes from this environment variable, else a folder under local application
                // data, and is created on every read. Unity fixes this path per platform and app.
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TapSinger");
                System.IO.Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath => System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string stack = "")
        {
            string s = message?.ToString() ?? "Null";
            if (type == LogType.Exception) Console.Error.WriteLine(s); else Console.WriteLine(s);
            Application.RaiseLog(s, stack, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write("Exception: " + e.GetType().Name + ": " + e.Message + (at is null ? "" : " (" + at + ")"), LogType.Exception, e.StackTrace ?? "");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}
