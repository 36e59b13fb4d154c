// Stand-in for the Unity engine: the host loop (frames, scenes, destroys) that the player and the tests drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly this long in this stub, unlike Unity, which measures the real
        /// time between frames.
        /// </summary>
        public static float FrameTime = 1f / 60f;
        public static bool isQuit;
        internal static string activeScene = "", pendingScene;
        internal static double fixedAcc;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static bool IsSceneRegistered(string name) => name != null && scenes.ContainsKey(name);
        internal static void Add(GameObject g) => objects.Add(g);
        public static List<GameObject> SceneObjects() => objects.FindAll(g => !g.destroyed && !g.IsAsset);
        public static GameObject NewPrefab(string name) { var g = new GameObject(name) { prefab = true }; return g; }

        public static void KeyDown(KeyCode key) => Input.queued.Add((key, true));
        public static void KeyUp(KeyCode key) => Input.queued.Add((key, false));
        public static void MouseButton(int button, bool down) => Input.queued.Add((KeyCode.Mouse0 + button, down));

        public static void Wait(float seconds)
        {
            double end = Time.ut + seconds;
            while (Time.ut < end - 1e-6 && !isQuit) Frame();
        }

        /// One frame: scene load, Start, fixed steps, Update, coroutines, LateUpdate, OnPostRender, end of frame, destroys, time.
        public static void Frame()
        {
            // Progress here rises by 0.3 each frame up to 0.9, whatever the scene holds, unlike
            // Unity, where it follows the actual loading.
            foreach (var op in loads.ToArray())
                if (op.progress >= 0.9f && op.allowSceneActivation) { loads.Remove(op); pendingScene = null; Load(op.scene); op.progress = 1f; op.isDone = true; }
                else op.progress = Math.Min(0.9f, op.progress + 0.3f);
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; Load(s); }
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt; Time.unscaledDeltaTime = FrameTime;
            Input.BeginFrame();
            Destroys();
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var m in Live()) if (!m.started && m.live && !m.destroyed) { m.started = any = true; Messages.Call(m, "Start"); }
                if (!any) break;
            }
            fixedAcc += dt;
            // The number of fixed steps in one frame has no cap here, unlike Unity, which limits
            // them through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate", Live());
                Coroutines.Run(1);
            }
            Time.deltaTime = dt;
            Send("Update", Live());
            Coroutines.Run(0);
            Send("LateUpdate", Live());
            // This stub sends OnPostRender to every MonoBehaviour on an active object with a
            // component whose type is named Camera, even when that camera is disabled, unlike
            // Unity, which calls it only for cameras that render.
            var cams = new List<MonoBehaviour>();
            foreach (var g in SceneObjects())
                if (g.activeInHierarchy && g.comps.Exists(c => c.GetType().Name == "Camera"))
                    foreach (var c in g.comps) if (c is MonoBehaviour m) cams.Add(m);
            Send("OnPostRender", cams);
            Coroutines.Run(2);
            Destroys();
            Time.t += dt; Time.ut += FrameTime; Time.frameCount++;
            Input.EndFrame();
            objects.RemoveAll(g => g.destroyed);
            Coroutines.Compact();
        }

        static List<MonoBehaviour> Live()
        {
            var r = new List<MonoBehaviour>();
            foreach (var g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is MonoBehaviour m && m.live) r.Add(m);
            return r;
        }
        static void Send(string msg, List<MonoBehaviour> list) { foreach (var m in list) if (m.live && m.started && !m.destroyed) Messages.Call(m, msg); }

        internal static void QueueDestroy(Object o, float t) => destroys.Add((o, Time.t + t));
        static void Destroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.t + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Collect(g, tree);
                foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m) Off(m);
                foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) { m.awoken = false; Messages.Call(m, "OnDestroy"); }
                foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
                g.transform._parent?.children.Remove(g.transform);
                g.transform._parent = null;
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Cause: " + o.name);
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) { Off(m); if (m.awoken) { m.awoken = false; Messages.Call(m, "OnDestroy"); } }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Off(MonoBehaviour m) { Coroutines.StopAll(m); if (m.live) { m.live = false; Messages.Call(m, "OnDisable"); } }
        static void Collect(GameObject g, List<GameObject> l) { l.Add(g); foreach (var t in g.transform.children) Collect(t.gameObject, l); }

        static void Load(string name)
        {
            Console.WriteLine("[Scene] " + name);
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.kept && !g.prefab) DestroyNow(g);
            activeScene = name;
            Life.suspend++;
            // A registered callback builds the scene in place of a scene asset, and an exception
            // it throws is logged instead of stopping the load.
            try { scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Life.suspend--; }
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) Life.Tree(g);
        }

        /// Tests: every object gone (kept and prefabs too), time 0, Input and PlayerPrefs cleared; scenes stay registered.
        public static void Reset()
        {
            Life.suspend = 0;
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); destroys.Clear(); loads.Clear(); Coroutines.all.Clear();
            pendingScene = null; activeScene = ""; isQuit = false;
            Time.t = Time.ut = fixedAcc = 0; Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Input.Clear(); PlayerPrefs.Wipe(); Random.InitState(0);
        }
    }
}
