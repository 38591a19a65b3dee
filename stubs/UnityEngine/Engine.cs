// Stand-in for the Unity engine's player loop and scene manager: the host (example/ or a test)
// registers scenes built in code, loads one and runs frames; scripts get their messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool buildingPrefab;
        internal static bool deferAwake;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingLevel;
        private static readonly List<Action> posted = new List<Action>();

        /// <summary>What the game did that a player would see or hear: sounds, URLs, ads, hits, logs.</summary>
        public static readonly List<string> Reports = new List<string>();
        public static event Action<string> Output;
        public static string LoadedScene { get; private set; }

        public static void Report(string kind, string text)
        {
            var line = kind + ": " + text;
            lock (Reports) Reports.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Destroys every object and clears the engine's state, for a fresh start.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var go in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingLevel = null;
            LoadedScene = null;
            lock (posted) posted.Clear();
            lock (GoogleAnalyticsV4.Hits) GoogleAnalyticsV4.Hits.Clear();
            Social.Active = null;
            lock (Reports) Reports.Clear();
            Time.Reset();
            Input.Clear();
            Application.Reset(dataPath);
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

        /// <summary>Runs an outside service's callback on the main thread, at the next frame's start.</summary>
        public static void Post(Action action) { lock (posted) posted.Add(action); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab: an asset outside every scene that Instantiate copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            var outer = buildingPrefab;
            buildingPrefab = true;
            try { return build(); }
            finally { buildingPrefab = outer; }
        }

        public static void LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because it has not been added to the build settings.", name));
                return;
            }
            pendingLevel = name;
        }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        /// <summary>The scene's objects as a player would find them: live ones, in creation order.</summary>
        public static IReadOnlyList<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
            {
                b.awoken = true;
                Invoke(b, "Awake", null);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (var b in go.transform.GetComponentsInTree<MonoBehaviour>().ToList())
                if (b.gameObject.activeInHierarchy) Awake(b);
        }

        /// <summary>Calls a script's method by name, private ones included; exceptions are logged.</summary>
        internal static void Invoke(MonoBehaviour target, string name, object arg)
        {
            var type = target.GetType();
            MethodInfo m;
            lock (methods)
            {
                if (!methods.TryGetValue((type, name), out m))
                {
                    for (var t = type; t != null && m == null; t = t.BaseType)
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                    methods[(type, name)] = m;
                }
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Scripts that take this frame's calls; an object already waiting for its destroy
        /// (such as one that destroyed itself in Awake) takes none.</summary>
        private static List<MonoBehaviour> Running()
        {
            return objects.Where(o => !o.destroyed && !o.destroyPending && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
        }

        private static void Send(List<MonoBehaviour> behaviours, string name)
        {
            foreach (var b in behaviours)
                if (!b.destroyed && b.isActiveAndEnabled && b.started) Invoke(b, name, null);
        }

        /// <summary>Runs one frame of the given length: Start, FixedUpdate and physics, Update,
        /// coroutines, LateUpdate, OnGUI, then the frame's destroys and level load.</summary>
        public static void Frame(float seconds)
        {
            // The host sets each frame's length here, while Unity measures it from real time.
            Time.Advance(seconds);
            List<Action> callbacks;
            lock (posted) { callbacks = posted.ToList(); posted.Clear(); }
            foreach (var callback in callbacks) callback();
            foreach (var b in Running())
            {
                if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                Invoke(b, "Start", null);
            }
            var running = Running();
            // This runs one FixedUpdate and one physics step per frame, each covering the whole
            // frame's deltaTime, while Unity runs them at its fixed timestep, zero or several
            // times a frame.
            Send(running, "FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Send(running, "Update");
            foreach (var b in running)
            {
                foreach (var c in b.coroutines.ToList())
                    if (!c.done && c.frame < Time.frameCount && c.resumeAt <= Time.time && !b.destroyed && b.isActiveAndEnabled)
                        c.Advance(b);
                b.coroutines.RemoveAll(c => c.done);
            }
            Send(running, "LateUpdate");
            // OnGUI gets one call per frame here, while Unity calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            Send(running, "OnGUI");
            EndOfFrame();
        }

        /// <summary>The frame's end: queued destroys happen, then a requested level loads.</summary>
        public static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in queued) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.Clear();
            if (pendingLevel == null) return;
            var name = pendingLevel;
            pendingLevel = null;
            foreach (var go in objects.Where(o => !o.destroyed && o.transform.parent == null && !o.keepOnLoad).ToList())
                DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            int first = objects.Count;
            deferAwake = true;
            try { scenes[name](); }
            finally { deferAwake = false; }
            LoadedScene = name;
            foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                AwakeTree(go);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                Physics.Forget(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken) Invoke(b, "OnDestroy", null);
                    b.StopAllCoroutines();
                }
                c.destroyed = true;
            }
        }
    }
}
