// Stand-in for the Unity engine: GameObject, its components, messages and the Awake/OnEnable/OnDisable life.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, kept, prefab;
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            Host.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.prefab;
        public void SetActive(bool value) { if (self == value) return; self = value; Life.Tree(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (t == typeof(RectTransform)) return transform as RectTransform ?? transform.Swap();
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            Serializer.Init(c);
            comps.Add(c);
            if (c is Behaviour b) Life.Refresh(b);
            else if (c is ParticleSystem p) p.Activate(Life.suspend == 0 && activeInHierarchy && !IsAsset);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (c is T t) r.Add(t); return r.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Collect(this, r, includeInactive); return r.Count > 0 ? r[0] : default; }
        static void Collect<T>(GameObject g, List<T> r, bool all)
        {
            if (!all && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is T t) r.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, r, all);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            if (activeInHierarchy)
                foreach (var c in comps.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed && Messages.Call(m, methodName, value, true)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public static GameObject Find(string name)
        {
            // A path that begins with a root's name is matched from that root. A path with a
            // leading slash, such as "/Root/Child", finds nothing here, because the prefix test
            // needs the root's name before the first slash. Unity accepts that form and searches
            // from the roots.
            if (name.Contains("/")) { foreach (var g in Host.SceneObjects()) if (g.activeInHierarchy && g.transform.parent == null) { var t = g.transform.Find(name.Substring(name.IndexOf('/') + 1)); if (t != null && name.StartsWith(g.name + "/") && t.gameObject.activeInHierarchy) return t.gameObject; } return null; }
            foreach (var g in Host.SceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        /// <summary>
        /// Here a tag with no matching object gives null, and FindGameObjectsWithTag gives an empty
        /// array. Unity throws instead when the tag is not defined in its tag list, and this stub
        /// has no tag list to check against.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Host.SceneObjects()) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.SceneObjects().FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    /// Awake, OnEnable and OnDisable as the object's active state and the behaviour's enabled flag call for.
    static class Life
    {
        internal static int suspend;
        internal static void Refresh(Behaviour b)
        {
            if (b is not MonoBehaviour m) return;
            var g = m.gameObject;
            bool on = !m.destroyed && g.activeInHierarchy && !g.IsAsset;
            if (!on) { Coroutines.StopAll(m); if (m.live) { m.live = false; Messages.Call(m, "OnDisable"); } return; }
            if (suspend > 0) return;
            if (!m.awoken) { m.awoken = true; Messages.Call(m, "Awake"); }
            if (m.enabled && !m.live && !m.destroyed && g.activeInHierarchy) { m.live = true; Messages.Call(m, "OnEnable"); }
            else if (!m.enabled && m.live) { m.live = false; Messages.Call(m, "OnDisable"); }
        }
        internal static void Tree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b) Refresh(b);
                else if (c is ParticleSystem p) p.Activate(suspend == 0 && g.activeInHierarchy && !g.IsAsset);
            foreach (var t in g.transform.children.ToArray()) Tree(t.gameObject);
        }
    }

    /// Messages: instance methods, public or private (base classes too), found by name.
    static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static MethodInfo Find(Type type, string name, bool arg)
        {
            if (cache.TryGetValue((type, name, arg), out var mi)) return mi;
            MethodInfo none = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
                foreach (var m in t.GetMethods(F))
                    if (m.Name == name)
                    {
                        int n = m.GetParameters().Length;
                        if (n == (arg ? 1 : 0)) { mi = m; break; }
                        if (n == 0 && none == null) none = m;
                        if (n == 1 && !arg && none == null && m.GetParameters()[0].IsOptional) none = m;
                    }
            return cache[(type, name, arg)] = mi ?? none;
        }
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            var m = Find(b.GetType(), name, hasArg && arg != null);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
            try
            {
                if (ps.Length == 1 && args[0] != null && !ps[0].ParameterType.IsInstanceOfType(args[0]))
                    args[0] = Convert.ChangeType(args[0], ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                if (m.Invoke(b, args) is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
