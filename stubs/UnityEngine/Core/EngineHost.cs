// Stand-in for the Unity engine (headless): the host hooks, the frame loop and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each Step counts as exactly this much unscaled time, whatever the wall clock did,
        /// whereas Unity's deltaTime follows real elapsed time; with timeScale 1, a Run of 1 second
        /// is 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();        // creation order, prefabs too
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> pendingDestroys = new List<(Object, double)>();
        internal static int suppress;   // > 0 while a scene builder runs or a clone is made: no messages
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string prefsFile;

        /// <summary>
        /// The host chooses this platform rather than detecting the device; it stays Android unless
        /// set.
        /// </summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static string DataPath { get; set; } = DefaultDataPath;
        static string DefaultDataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        internal static string ActiveScene { get; private set; } = "";

        // Setting it loads the file if it exists; null keeps PlayerPrefs in memory only.
        public static string PrefsFile
        {
            get => prefsFile;
            set { prefsFile = value; if (value != null && File.Exists(value)) PlayerPrefs.Load(value); }
        }

        public static void Reset()
        {
            // The scene is unloaded as a load would (OnDisable, OnDestroy), so scripts let go of static events.
            UnloadScene();
            foreach (var go in objects) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; }
            objects.Clear(); behaviours.Clear(); pendingStarts.Clear(); coroutines.Clear(); pendingDestroys.Clear();
            builders.Clear(); loads.Clear();
            suppress = 0;
            fixedAccumulator = 0;
            ActiveScene = "";
            Time.Reset();
            prefsFile = null;
            PlayerPrefs.Clear();
            Input.Reset();
            Resources.Reset();
            Platform = RuntimePlatform.Android;
            DataPath = DefaultDataPath;
            Random.ResetState();
            AudioListener.ResetState();
            PhysicsWorld.Reset();
            AnimatorWorld.Reset();
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // Destroys the current scene's objects, runs the builder without messages, then wakes what it made.
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            UnloadScene();
            objects.RemoveAll(g => g.destroyed);
            int first = objects.Count;
            ActiveScene = name;
            suppress++;
            try { build(); }
            finally { suppress--; }
            foreach (var go in objects.Skip(first).ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && go.activeInHierarchy) mb.Wake();
            }
        }

        // Destroys the running scene's root objects at once (prefabs stay).
        static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform._parent, null) && !go.prefabRoot) Object.DestroyNow(go);
        }

        internal static bool HasScene(string name) => builders.ContainsKey(name);
        internal static void QueueLoad(AsyncOperation op) => loads.Add(op);

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            Time.frames++;
            Time.frameDelta = FrameTime * Time.scale;
            Time.timeD += Time.frameDelta;

            RunStarts();

            fixedAccumulator += Time.frameDelta;
            // At most 100 fixed steps run per frame; on the 101st, the backlog in fixedAccumulator
            // is dropped. Unity instead bounds the catch-up through Time.maximumDeltaTime.
            for (int steps = 0; Time.fixedDelta > 0f && fixedAccumulator >= Time.fixedDelta - 1e-7; steps++)
            {
                float dt = Time.fixedDelta;
                fixedAccumulator -= dt;
                if (steps >= 100) { fixedAccumulator = 0; break; }
                Time.inFixedStep = true;
                try
                {
                    Call("FixedUpdate");
                    PhysicsWorld.FixedStep(dt);
                }
                finally { Time.inFixedStep = false; }
            }

            RunStarts();
            Call("Update");
            Coroutine.RunAll(false);
            AnimatorWorld.Update(Time.deltaTime);
            Call("LateUpdate");
            Coroutine.RunAll(true);
            ProcessDestroys();
            ProgressLoads();

            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }
        static double fixedAccumulator;

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var list = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (var mb in list) mb.RunStart();
            }
        }

        // Only to components that are enabled, active and started.
        static void Call(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.notified || mb.destroyed) continue;
                var m = Messages.Find(mb.GetType(), message, 0);
                if (m != null) Messages.Invoke(mb, m, null);
            }
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 10 && pendingDestroys.Count > 0; guard++)
            {
                var due = pendingDestroys.Where(p => p.time <= Time.timeD + 1e-6).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.time <= Time.timeD + 1e-6);
                foreach (var p in due) Object.DestroyNow(p.obj);
            }
        }

        // Progress 0.3, 0.6, 0.9 on three frame ends; on the next the old scene goes and the new one is built.
        static void ProgressLoads()
        {
            if (loads.Count == 0) return;
            var op = loads[0];
            if (op.progress < 0.85f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
            loads.RemoveAt(0);
            LoadScene(op.sceneName);
            op.progress = 1f;
            op.isDone = true;
        }

        // The mouse is down at that point (screen == world) for one frame, which runs.
        public static void Press(Vector3 worldPoint)
        {
            Input.mouse = worldPoint;
            Input.down = Input.held = true;
            try { Step(); }
            finally { Input.down = Input.held = false; }
        }

        // Input.GetAxis(axis) returns this value until Reset (0 by default).
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        public static void Pause() { Broadcast("OnApplicationPause", true); PlayerPrefs.Save(); }
        public static void Resume() => Broadcast("OnApplicationPause", false);
        public static void Quit() { Broadcast("OnApplicationQuit"); PlayerPrefs.Save(); }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, args);
        }

        // Takes root and its children out of the scene: they get no messages and only serve as originals.
        public static GameObject MakePrefab(GameObject root)
        {
            if (root.activeInHierarchy) GameObject.Deactivate(root);
            root.prefabRoot = true;
            root.transform.SetParent(null, false);
            return root;
        }

        public static void AddStateBehaviour(Animator animator, string stateOrTrigger, StateMachineBehaviour behaviour) =>
            animator.AddStateBehaviour(stateOrTrigger, behaviour);
        public static void AddAnimationEvent(Animator animator, string stateOrTrigger, float time, string methodName) =>
            animator.AddAnimationEvent(stateOrTrigger, time, methodName);

        // Live components of the running scene, active or not (prefabs left out).
        internal static IEnumerable<Component> AllSceneComponents()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.IsPrefab)
                    foreach (var c in go.components.ToArray())
                        if (!c.destroyed) yield return c;
        }
    }
}
