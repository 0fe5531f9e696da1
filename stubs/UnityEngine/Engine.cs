// The stand-in's own driver (not Unity API): runs frames on a simulated clock and the Unity
// lifecycle (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy), coroutines, Invoke,
// scene loads and Destroy. A console player or a test calls Frame()/Frames(n).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<Exception> Errors { get; } = new List<Exception>();
        // Builds a scene's root objects: (scene name, additive).
        public static Action<string, bool> SceneBuilder;
        // Asked by Resources.Load when no data file matches: (path, requested type) -> asset or null.
        public static Func<string, Type, Object> ResourceProvider;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        // While true, new GameObjects are prefab templates: not live, no lifecycle, found by no Find.
        public static bool BuildingPrefab;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<GameObject> pendingSync = new List<GameObject>();
        internal static int defer;

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>
        /// A pressed key counts as down for one frame only: Frame copies keys into keysThisFrame
        /// and then clears keys, so a key that a test wants held must be pressed again before every
        /// frame, which no real keyboard requires.
        /// </summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
        // The one finger Input sees, put down, moved or lifted in the next frame (position in pixels);
        // after a frame it is Stationary, or gone once Ended. As on a phone, it is also the left
        // mouse button ("Fire1").
        public static void Touch(TouchPhase phase, Vector2 position) => fingerNext = (phase, position);
        static (TouchPhase phase, Vector2 position)? fingerNext;
        internal static Touch? finger;

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        // A coroutine waits on something outside the frames (a reply from the network): on a phone
        // frames go on in real time meanwhile, so a player lets real time pass while this holds.
        public static bool Waiting => coroutines.Exists(c => c.WaitsOutside);

        public static void Frame()
        {
            Time.Advance();
            keysThisFrame.Clear(); keysThisFrame.UnionWith(keys); keys.Clear();
            var last = finger;
            finger = fingerNext is var (phase, at) ? new Touch { phase = phase, position = at, deltaPosition = at - (last?.position ?? at) }
                : last is Touch l && l.phase != TouchPhase.Ended ? new Touch { phase = TouchPhase.Stationary, position = l.position } : (Touch?)null;
            fingerNext = null;
            if (loads.Count > 0) DoLoads();
            StartPending();
            Each("Update");
            foreach (var c in coroutines.ToArray()) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.owner) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, null);
                if (m != null) Call(inv.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            Each("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time) { doomed.Remove(d); if (d.obj) DestroyNow(d.obj); }
        }
        // Start for every enabled behaviour not started yet (at a frame's head, before input).
        public static void StartPending()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.onEnabled && !mb.started && mb) { mb.started = true; Run(mb, "Start"); }
        }
        internal static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g && g.tr.parentT == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); loads.Clear();
            keys.Clear(); keysThisFrame.Clear(); pendingSync.Clear(); defer = 0;
            finger = null; fingerNext = null;
            Errors.Clear(); QuitRequested = false; BuildingPrefab = false;
            Time.ResetClock(); Application.ResetState(); PlayerPrefs.cache = null; Resources.ResetCache();
            EventSystems.EventSystem.current = null;
        }

        static void Each(string method)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.onEnabled && mb) Run(mb, method);
        }

        // ---- lifecycle ----
        // Brings every MonoBehaviour under root in line with its active/enabled state. While a scene or
        // a copy is being built (defer > 0) Awake/OnEnable wait until the whole tree exists.
        internal static void Sync(GameObject root)
        {
            if (root == null || !root.live) return;
            if (defer > 0) { if (!pendingSync.Contains(root)) pendingSync.Add(root); Disable(root); return; }
            Disable(root);
            Enable(root);
            FlushPending();
        }

        static void Disable(GameObject g)
        {
            bool act = g.activeInHierarchy;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour mb && mb.onEnabled && !(act && mb.enabled && !mb.dead))
                {
                    mb.onEnabled = false;
                    if (!act) foreach (var co in coroutines) if (co.owner == mb) co.done = true;
                    Run(mb, "OnDisable");
                }
            foreach (var k in g.tr.kids.ToArray()) Disable(k.gameObject);
        }

        static void Enable(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.dead || !g.activeInHierarchy) continue;
                if (!mb.awoken) { mb.awoken = true; Run(mb, "Awake"); }
                if (mb.enabled && !mb.onEnabled && !mb.dead && g.activeInHierarchy) { mb.onEnabled = true; Run(mb, "OnEnable"); }
            }
            foreach (var k in g.tr.kids.ToArray()) Enable(k.gameObject);
        }

        static void FlushPending()
        {
            while (defer == 0 && pendingSync.Count > 0)
            {
                var g = pendingSync[0];
                pendingSync.RemoveAt(0);
                if (g) Sync(g);
            }
        }

        internal static void ScheduleDestroy(Object o, float t) => doomed.Add((o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                g.selfActive = false;
                Disable(g);
                Kill(g);
                g.tr.parentT?.kids.Remove(g.tr);
                g.tr.parentT = null;
            }
            else if (o is Transform) throw new InvalidOperationException("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.onEnabled) { mb.onEnabled = false; Run(mb, "OnDisable"); } Bury(mb); }
                c.go?.comps.Remove(c);
                c.dead = true;
            }
            else o.dead = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var k in g.tr.kids.ToArray()) Kill(k.gameObject);
            foreach (var c in g.comps.ToArray()) { if (c is MonoBehaviour mb) Bury(mb); c.dead = true; }
            g.dead = true;
            objects.Remove(g);
        }

        static void Bury(MonoBehaviour mb)
        {
            if (mb.dead) return;
            if (mb.awoken) Run(mb, "OnDestroy");
            mb.dead = true;
            behaviours.Remove(mb);
            coroutines.RemoveAll(c => c.owner == mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        // ---- scenes ----
        static void DoLoads()
        {
            var todo = loads.ToArray();
            loads.Clear();
            foreach (var (name, additive, op) in todo)
            {
                if (!additive)
                {
                    foreach (var g in objects.ToArray()) if (g && g.tr.parentT == null && !g.keep) DestroyNow(g);
                    foreach (var d in doomed.ToArray()) if (!d.obj) doomed.Remove(d);
                    Application.loadedLevelName = name;
                    Time.levelLoadTime = Time.time;
                }
                var before = new HashSet<GameObject>(objects);
                defer++;
                try { SceneBuilder?.Invoke(name, additive); }
                catch (Exception e) { Report(e); }
                finally { defer--; }
                // Awake/OnEnable run root by root for the new objects and any touched during the build.
                var roots = new List<GameObject>();
                foreach (var g in objects)
                    if (g.tr.parentT == null && (!before.Contains(g) || pendingSync.Exists(p => p.tr.root == g.tr))) roots.Add(g);
                pendingSync.Clear();
                pendingSync.AddRange(roots);
                FlushPending();
                if (op != null) op.finished = true;
            }
        }

        internal static void RequestLoad(string name, bool additive, AsyncOperation op = null)
        {
            if (op != null) op.finished = false;
            loads.Add((name, additive, op));
        }

        // ---- calling game code ----
        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Any = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(Any))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) zero = zero ?? m;
                    else if (ps.Length == 1 && one == null)
                    {
                        var pt = ps[0].ParameterType;
                        if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg) || arg.GetType().IsPrimitive && pt.IsPrimitive) one = m;
                    }
                }
            return arg == null ? zero ?? one : one ?? zero;
        }

        static void Run(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!lifecycle.TryGetValue(key, out var m))
            {
                m = null;
                for (var t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
                lifecycle[key] = m;
            }
            if (m == null) return;
            var r = Call(mb, m, null);
            // Any lifecycle method that returns an IEnumerator is started here as a coroutine,
            // Awake and Update included, while Unity allows this only for some methods such as
            // Start and reports an error for the others.
            if (r is System.Collections.IEnumerator it && mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(it);
        }

        // Sends OnApplicationPause(bool) to every live script that has it, as a device going to the background would.
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var m = FindMethod(mb.GetType(), "OnApplicationPause", paused);
                // Every behaviour still in the list gets the call, whatever its enabled state, as
                // long as it is not destroyed.
                if (m != null && m.GetParameters().Length == 1 && mb) Call(mb, m, new object[] { paused });
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public static class Time
    {
        // Each frame lasts 1/30 s of simulated time (scaled by timeScale for time and deltaTime).
        const double Step = 1.0 / 30;
        static double t, ut;
        static float scale = 1f;
        internal static float levelLoadTime;
        public static float deltaTime { get; private set; }
        public static float time => (float)t;
        public static float timeSinceLevelLoad => (float)t - levelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = (float)(Step * scale);
            // The step does not depend on how much real time passes, so a test's run is
            // repeatable. With timeScale 0, time and deltaTime stand still while frameCount still
            // rises, so a WaitForSeconds never ends but a plain yield still resumes every frame.
            t += Step * scale; ut += Step;
        }
        internal static void ResetClock() { t = ut = levelLoadTime = deltaTime = 0; scale = 1; frameCount = 0; }
    }
}
