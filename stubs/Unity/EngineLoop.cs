// Stand-in for Unity's player loop (UnityEngine): frames, Unity messages by name (OnGUI after LateUpdate), main-thread SynchronizationContext, Time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Func<bool>> perFrame = new List<Func<bool>>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static MainThreadContext context = new MainThreadContext();
        private static bool sortNeeded;
        private static long nextSeq;
        internal static int mainThreadId = -1;

        public static bool QuitRequested { get; internal set; }

        internal static bool OnMainThread => Environment.CurrentManagedThreadId == mainThreadId;

        public static void Init()
        {
            mainThreadId = Environment.CurrentManagedThreadId;
            if (SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>
        /// Time advances by the given deltaTime (a sixtieth of a second by default) whatever the
        /// wall clock says. Only Start, Update, LateUpdate and OnGUI are sent, and there is no
        /// FixedUpdate as in Unity.
        /// </summary>
        public static void Tick(float deltaTime = 1f / 60f)
        {
            Init();
            Time.Advance(deltaTime);
            RunStarts();
            Messages("Update");
            Func<bool>[] callbacks;
            lock (perFrame)
            {
                callbacks = perFrame.ToArray();
            }
            foreach (var cb in callbacks.Where(cb => !Run(cb)))
            {
                lock (perFrame)
                {
                    perFrame.Remove(cb);
                }
            }
            Messages("LateUpdate");
            GUI.Frame(() => Messages("OnGUI"));
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToArray())
            {
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Pump();
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count && !QuitRequested; i++)
            {
                Tick();
            }
        }

        public static void RunFor(float seconds, bool realTime = false)
        {
            var clock = Stopwatch.StartNew();
            var end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !QuitRequested)
            {
                Tick();
                if (realTime)
                {
                    var ahead = (seconds - (end - Time.time)) * 1000f - clock.ElapsedMilliseconds;
                    if (ahead > 0)
                    {
                        Thread.Sleep((int)ahead);
                    }
                }
            }
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    return false;
                }
                Tick();
                Thread.Sleep(1);
            }
            return true;
        }

        public static void AddPerFrame(Func<bool> callback)
        {
            lock (perFrame)
            {
                perFrame.Add(callback);
            }
        }

        public static void Post(Action action) => posted.Enqueue(action);

        public static void Reset()
        {
            context = new MainThreadContext();
            Init();
            foreach (var g in liveObjects.ToArray())
            {
                if (g.transform.parent == null)
                {
                    DestroyNow(g);
                }
            }
            liveObjects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            lock (perFrame)
            {
                perFrame.Clear();
            }
            posted.Clear();
            QuitRequested = false;
            Time.Reset();
            Resources.Reset();
            Input.Reset();
            Screen.Reset();
            GUI.Frame(() => { });
        }

        private static void Pump()
        {
            for (var n = posted.Count; n > 0 && posted.TryDequeue(out var a); n--)
            {
                Run(() =>
                {
                    a();
                    return true;
                });
            }
        }

        private static bool Run(Func<bool> f)
        {
            try
            {
                return f();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        private static void Messages(string name)
        {
            foreach (var b in Sorted())
            {
                if (b.started && b.enableCalled && !b.destroyed)
                {
                    Send(b, name);
                }
            }
        }

        private static void RunStarts()
        {
            for (var pass = 0; pass < 10; pass++)
            {
                var pending = Sorted().Where(b => !b.started && b.enableCalled && !b.destroyed).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (var b in pending)
                {
                    if (!b.started && b.enableCalled && !b.destroyed)
                    {
                        b.started = true;
                        if (Send(b, "Start") is System.Collections.IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        private static MonoBehaviour[] Sorted()
        {
            if (sortNeeded)
            {
                var sorted = behaviours.OrderBy(b => Order(b.GetType())).ThenBy(b => b.seq).ToList();
                behaviours.Clear();
                behaviours.AddRange(sorted);
                sortNeeded = false;
            }
            return behaviours.ToArray();
        }

        private static int Order(Type t) =>
            ((DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true))?.order ?? 0;

        internal static object Send(MonoBehaviour b, string message)
        {
            var type = b.GetType();
            MethodInfo m;
            lock (messages)
            {
                if (!messages.TryGetValue((type, message), out m))
                {
                    for (var t = type; t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    {
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 0 && !x.IsGenericMethod);
                    }
                    messages[(type, message)] = m;
                }
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void Register(MonoBehaviour b)
        {
            b.seq = nextSeq++;
            behaviours.Add(b);
            sortNeeded = true;
        }

        internal static void MakeLive(GameObject root)
        {
            var parent = root.transform.parent;
            if (parent != null && parent.gameObject.isTemplate)
            {
                return;
            }
            foreach (var g in GameObject.Tree(root, true))
            {
                g.isTemplate = false;
                liveObjects.Add(g);
                foreach (var b in g.components.OfType<MonoBehaviour>())
                {
                    Register(b);
                }
            }
            if (root.activeInHierarchy)
            {
                Activation(root, true);
            }
        }

        internal static void Activation(GameObject go, bool on, MonoBehaviour only = null)
        {
            var list = only != null
                ? new[] { only }
                : GameObject.Tree(go, !on).SelectMany(g => g.components.OfType<MonoBehaviour>()).OrderBy(b => Order(b.GetType())).ToArray();
            foreach (var b in list)
            {
                if (b.destroyed || b.go.isTemplate)
                {
                    continue;
                }
                if (on && b.go.activeInHierarchy)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
                    {
                        b.enableCalled = true;
                        Send(b, "OnEnable");
                    }
                }
                else if (!on && b.enableCalled)
                {
                    b.enableCalled = false;
                    Send(b, "OnDisable");
                }
            }
        }

        internal static void SetEnabled(MonoBehaviour b, bool on)
        {
            if (on != b.enableCalled)
            {
                b.enableCalled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj, float delay) => toDestroy.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with an
            // error telling you to destroy the GameObject instead.
            if (obj is Transform)
            {
                return;
            }
            if (obj is GameObject g)
            {
                var all = GameObject.Tree(g, true).ToArray();
                foreach (var x in all)
                {
                    foreach (var b in x.components.OfType<MonoBehaviour>().ToArray())
                    {
                        DestroyComponent(b);
                    }
                }
                foreach (var x in all)
                {
                    foreach (var c in x.components)
                    {
                        c.destroyed = true;
                    }
                    x.destroyed = true;
                    liveObjects.Remove(x);
                }
                g.transform.DetachAll();
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && !b.destroyed)
            {
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            /// <summary>
            /// Unlike the base SynchronizationContext, which queues work on the thread pool, posted
            /// callbacks run on the thread that calls Tick, at the end of the frame. Callbacks
            /// posted to a context that Reset has already replaced are dropped.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                if (this == context)
                    EngineLoop.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This stub has no timeScale, so unscaled time always equals time; in Unity the two differ
        /// whenever timeScale is not 1.
        /// </summary>
        public static float unscaledTime => time;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
