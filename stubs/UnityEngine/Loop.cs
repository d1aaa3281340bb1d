// Stand-in for the Unity engine's player loop: object registry, messages by name, frames, timers, coroutines, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;
        internal static bool inFixedStep;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : EngineHost.FrameTime * scale;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        /// <summary>
        /// This stub returns the same value as unscaledTime, which moves in fixed frame steps,
        /// unlike Unity, which reads the real clock here.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }
    }

    internal class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;
        public long order;
    }

    internal static class Engine
    {
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double time)> toDestroy = new List<(Object, double)>();
        internal static int deferDepth;
        internal static int assetDepth;
        internal static string buildingScene;
        static List<GameObject> deferred = new List<GameObject>();
        static HashSet<GameObject> deferredSet = new HashSet<GameObject>();
        const double FrameD = 0.02;
        static long invokeOrder;
        static double fixedAccumulator;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            go.isAsset = assetDepth > 0;
            if (go.isAsset)
                return;
            go.sceneName = buildingScene ?? SceneManager.activeName;
            sceneObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c.go.isAsset)
                return;
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            Physics.Register(c);
        }

        internal static void Defer(GameObject go)
        {
            if (deferredSet.Add(go))
                deferred.Add(go);
        }

        // Runs fn with Awake/OnEnable held back; they are sent when the outermost deferral ends.
        internal static T Deferred<T>(Func<T> fn)
        {
            deferDepth++;
            try
            {
                return fn();
            }
            finally
            {
                deferDepth--;
                if (deferDepth == 0)
                    Flush();
            }
        }

        static void Flush()
        {
            while (deferred.Count > 0)
            {
                var list = deferred.OrderBy(g => g.id).ToArray();
                deferred.Clear();
                deferredSet.Clear();
                foreach (var go in list)
                    go.Refresh(false);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (methods.TryGetValue(key, out var m))
                return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
            methods[key] = m;
            return m;
        }

        // Sends a message by name; returns whether the behaviour has such a method.
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
                return false;
            try
            {
                var result = m.Invoke(mb, args.Length == 0 ? null : args);
                if (result is IEnumerator e && !mb.destroyed)
                    StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.timeD + time, rate = rate, order = invokeOrder++ });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null)
                return null;
            if (mb.go == null || !mb.go.activeInHierarchy || mb.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Run();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)mb && (which == null || which(c)))
                    c.done = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
                toDestroy.Add((obj, Time.timeD + t));
        }

        // OnDisable to all, then OnDestroy to those that woke, then the objects are gone.
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            var go = obj as GameObject;
            bool whole = go is object;
            var comps = whole ? Subtree(go).SelectMany(g => g.components).ToList() : new List<Component> { obj as Component };
            if (comps[0] == null)
            {
                obj.destroyed = true;
                return;
            }
            if (!whole && comps[0] is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            var mbs = comps.OfType<MonoBehaviour>().ToList();
            foreach (var mb in mbs.Where(m => m.enableSent))
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
            foreach (var mb in mbs.Where(m => m.awoken && !m.destroyed))
                Send(mb, "OnDestroy");
            if (whole)
                RemoveRef(go.transform.parentT?.children, go.transform);
            foreach (var c in comps)
            {
                Forget(c);
                RemoveRef(c.go.components, c);
                if (whole && !c.go.destroyed)
                {
                    c.go.destroyed = true;
                    RemoveRef(sceneObjects, c.go);
                }
            }
        }

        // Destroyed objects equal each other (fake null), so lists are searched by reference.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            var i = list?.FindIndex(x => ReferenceEquals(x, item)) ?? -1;
            if (i >= 0)
                list.RemoveAt(i);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                RemoveRef(behaviours, mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                StopCoroutines(mb, null);
            }
            Physics.Forget(c);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static int RootIndex(Transform t) =>
            sceneObjects.Where(g => g.transform.parentT is null).ToList().IndexOf(t.gameObject);

        internal static GameObject Find(string name, bool includeInactive)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in sceneObjects.Where(g => g.transform.parentT is null && g.name == parts[0] && !g.destroyed))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && (includeInactive || t.gameObject.activeInHierarchy))
                        return t.gameObject;
                }
                return null;
            }
            return sceneObjects.FirstOrDefault(g => g.name == name && !g.destroyed && (includeInactive || g.activeInHierarchy));
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive, bool includeAssets)
        {
            var gos = includeAssets ? sceneObjects.Concat(Resources.AssetObjects()) : sceneObjects;
            foreach (var go in gos.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        yield return c;
            }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.enableSent && mb.started && !mb.destroyed)
                    Send(mb, message);
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Input.BeginFrame();
            // Each Frame advances unscaledTime by a fixed 0.02 s and time by 0.02 s times
            // timeScale, whatever EngineHost.FrameTime gives. In Unity both follow the measured
            // length of the frame, so here the sum of deltaTime need not match time.
            Time.unscaledTimeD += FrameD;
            Time.timeD += FrameD * Time.timeScale;

            foreach (var mb in behaviours.ToArray())
                if (mb.enableSent && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }

            fixedAccumulator += FrameD * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Each("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }

            Each("Update");
            RunInvokes();
            RunCoroutines();
            Each("LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= Time.timeD + 1e-6).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
            foreach (var inv in due)
            {
                if (!invokes.Contains(inv))
                    continue;
                if (inv.rate > 0)
                    inv.due += inv.rate;
                else
                    invokes.Remove(inv);
                if (Object.IsNull(inv.owner))
                    continue;
                if (!Send(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready())
                    c.Run();
            coroutines.RemoveAll(c => c.done);
        }

        static void EndOfFrame()
        {
            var due = toDestroy.Where(d => d.time <= Time.timeD + 1e-6).ToList();
            toDestroy.RemoveAll(d => d.time <= Time.timeD + 1e-6);
            foreach (var d in due)
                DestroyNow(d.obj);
            SceneManager.RunPendingLoad();
        }

        internal static void Reset()
        {
            foreach (var go in sceneObjects.Where(g => g.transform.parentT is null).ToArray())
                DestroyNow(go);
            sceneObjects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            deferred.Clear();
            deferredSet.Clear();
            deferDepth = 0;
            assetDepth = 0;
            buildingScene = null;
            fixedAccumulator = 0;
            Time.timeD = Time.unscaledTimeD = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Physics.Reset();
        }
    }
}
