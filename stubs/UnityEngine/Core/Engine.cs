// Stand-in for the Unity engine: NOT Unity API. The stand-in's host hook: the frame loop, scene registry
// and object bookkeeping that a host program (playing Unity's part) and tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class InvokeEntry
        {
            internal readonly MonoBehaviour Owner;
            internal readonly string Method;
            internal float Time;
            internal readonly float Repeat;
            internal bool Cancelled;

            internal InvokeEntry(MonoBehaviour owner, string method, float time, float repeat)
            {
                Owner = owner; Method = method; Time = time; Repeat = repeat;
            }
        }

        private sealed class PendingDestroy
        {
            internal Object Target;
            internal float Time;
        }

        // Scene objects in creation order; behaviours of scene objects; running coroutines and invokes.
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        private static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        // True while a registered prefab is being built: the objects made meanwhile are part of the asset.
        internal static bool s_BuildingPrefab;
        private static string s_PendingScene;
        private static AsyncOperation s_PendingSceneOperation;
        internal static int s_EndOfFramePhase;
        private static bool s_Building;
        internal static string s_LoadedLevelName = "";

        /// <summary>Raised each frame, before Update, with Time.deltaTime.</summary>
        internal static event Action<float> Tick;

        /// <summary>What Application.platform answers (the host may set it).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

        /// <summary>Set when the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the builder that creates the objects of scene `name` (Application.LoadLevel runs it).</summary>
        public static void RegisterScene(string name, Action builder)
        {
            int index = s_Scenes.FindIndex(s => s.Key == name);
            if (index >= 0) s_Scenes[index] = new KeyValuePair<string, Action>(name, builder);
            else s_Scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        /// <summary>Registers the builder of the prefab at Resources path `path`: Resources.Load runs it once and keeps
        /// what it returns as an asset (strict, outside the scene), which Instantiate copies into the scene.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_Prefabs[Resources.Key(path)] = build;
        }

        // The registered prefab at `key`, built now (its objects made as assets); null when none is registered or it failed.
        internal static GameObject BuildPrefab(string key, out bool registered)
        {
            registered = s_Prefabs.TryGetValue(key, out Func<GameObject> build);
            if (!registered) return null;
            bool outer = s_BuildingPrefab;
            s_BuildingPrefab = true;
            try { return build(); }
            catch (Exception e) { LogException(e); return null; }
            finally { s_BuildingPrefab = outer; }
        }

        /// <summary>Root objects in the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (GameObject go in s_Objects)
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) roots.Add(go);
                return roots;
            }
        }

        /// <summary>Runs frames of `dt` seconds until `seconds` of (unscaled) time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>One frame: Start, FixedUpdate, trigger contacts, Update, invokes and coroutines, LateUpdate, visibility, end of frame, destroys, scene loads, input reset.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !Runs(mb)) continue;
                mb.m_Started = true;
                Messages.CallLifecycle(mb, "Start");
            }
            // FixedUpdate runs exactly once per Step, whatever dt is, unlike Unity, which runs it
            // zero or more times a frame as Time.fixedDeltaTime dictates.
            CallAll("FixedUpdate");
            Triggers.Step();
            if (Tick != null)
            {
                try { Tick(Time.deltaTime); }
                catch (Exception e) { LogException(e); }
            }
            CallAll("Update");
            RunInvokes();
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.Ready()) co.Resume();
            CallAll("LateUpdate");
            Visibility.Step();

            int phase = ++s_EndOfFramePhase;
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.Alive && co.WaitsForEndOfFrame && co.m_EndOfFramePhase < phase) co.Resume();
            s_Coroutines.RemoveAll(c => !c.Alive);

            // Destroys that have fallen due run here, after the end-of-frame coroutine pass, so
            // those coroutines still see objects destroyed this frame; Unity finishes such
            // destruction before rendering, and so before a WaitForEndOfFrame resumes.
            RunDestroys();
            if (s_PendingScene != null) LoadPendingScene();
            s_Objects.RemoveAll(o => o.m_Destroyed);
            Input.EndFrame();
        }

        /// <summary>Forgets everything at once (no callbacks): objects, scenes, registered prefabs, time, PlayerPrefs and Resources caches.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_BuildingPrefab = false;
            s_PendingScene = null;
            s_PendingSceneOperation = null;
            s_EndOfFramePhase = 0;
            s_Building = false;
            s_LoadedLevelName = "";
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            Time.ResetClock();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Runs(mb)) Messages.CallLifecycle(mb, message);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled || e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (Time.time < e.Time) continue;
                if (e.Repeat >= 0f) e.Time += Math.Max(e.Repeat, 1e-5f);
                else e.Cancelled = true;
                MethodInfo method = Messages.FindMethod(e.Owner.GetType(), e.Method, 0);
                if (method == null) LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                else Messages.Call(e.Owner, method, null);
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        // ---- activation

        // Brings the life cycle of every behaviour under `go` in line with its active state.
        internal static void RefreshTree(GameObject go)
        {
            if (s_Building || go.m_Asset) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (s_Building || mb.m_Destroyed || mb.m_GameObject.m_Asset) return;
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.CallLifecycle(mb, "Awake");
                if (mb.m_Destroyed) return;
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool enable = active && mb.m_Enabled;
            if (enable && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Messages.CallLifecycle(mb, "OnEnable");
            }
            else if (!enable && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Messages.CallLifecycle(mb, "OnDisable");
            }
            if (!active && mb.m_HasCoroutines) mb.StopAllCoroutines();
        }

        // ---- destruction

        internal static void ScheduleDestroy(Object target, float time)
        {
            s_Destroys.Add(new PendingDestroy { Target = target, Time = time });
        }

        private static void RunDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                PendingDestroy p = s_Destroys[i];
                if (p.Time > Time.time) continue;
                s_Destroys.RemoveAt(i--);
                if (!p.Target.m_Destroyed) DestroyNow(p.Target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.m_Destroyed) return;
            if (target is GameObject go)
            {
                var behaviours = new List<MonoBehaviour>();
                var objects = new List<GameObject>();
                CollectTree(go, objects);
                foreach (GameObject o in objects)
                    foreach (Component c in o.m_Components)
                        if (c is MonoBehaviour mb && !mb.m_Destroyed) behaviours.Add(mb);
                foreach (MonoBehaviour mb in behaviours)
                {
                    if (!mb.m_EnableCalled) continue;
                    mb.m_EnableCalled = false;
                    Messages.CallLifecycle(mb, "OnDisable");
                }
                foreach (MonoBehaviour mb in behaviours)
                    if (mb.m_Awoken) Messages.CallLifecycle(mb, "OnDestroy");
                if (go.m_Destroyed) return;
                foreach (GameObject o in objects)
                {
                    o.m_Destroyed = true;
                    foreach (Component c in o.m_Components) c.m_Destroyed = true;
                }
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            else if (target is Component component)
            {
                if (component is Transform)
                {
                    LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (component is MonoBehaviour mb)
                {
                    if (mb.m_EnableCalled)
                    {
                        mb.m_EnableCalled = false;
                        Messages.CallLifecycle(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Messages.CallLifecycle(mb, "OnDestroy");
                }
                component.m_Destroyed = true;
                component.m_GameObject?.m_Components.Remove(component);
            }
            else
            {
                target.m_Destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, into);
        }

        // ---- scenes

        internal static AsyncOperation RequestScene(string name)
        {
            if (s_Scenes.FindIndex(s => s.Key == name) < 0)
            {
                LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            s_PendingScene = name;
            s_PendingSceneOperation = new AsyncOperation();
            return s_PendingSceneOperation;
        }

        private static void LoadPendingScene()
        {
            string name = s_PendingScene;
            AsyncOperation operation = s_PendingSceneOperation;
            s_PendingScene = null;
            s_PendingSceneOperation = null;
            foreach (GameObject root in Roots)
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            int index = s_Scenes.FindIndex(s => s.Key == name);
            s_LoadedLevelName = name;
            // As a scene loads, every object exists (and the builder has set its fields) before any Awake.
            s_Building = true;
            try { s_Scenes[index].Value(); }
            catch (Exception e) { LogException(e); }
            finally { s_Building = false; }
            foreach (GameObject root in Roots) RefreshTree(root);
            operation.m_Done = true;
        }

        // ---- logging (through Debug, to standard error)

        internal static void LogError(string message) { Debug.LogError(message); }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }
    }
}
