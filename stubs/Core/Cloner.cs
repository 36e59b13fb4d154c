// Stand-in for the Unity engine: what Unity's serializer does for AddComponent (defaults) and Instantiate (copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        /// Serialized fields: public or [SerializeField] of a type Unity stores; the stand-in's own components keep all such fields.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(F))
                    if (!f.IsNotSerialized && !f.IsInitOnly && Ser(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engine)) l.Add(f);
            return cache[type] = l.ToArray();
        }

        static bool Ser(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
            return Custom(t) || (t.IsValueType && t.Assembly == engine);
        }
        static bool Plain(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Ser(t);
        static bool Custom(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        static bool Fill(Type t) => Custom(t) && !t.IsValueType;

        static object New(Type t) => t.GetConstructor(F, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        /// AddComponent: null arrays and lists become empty, [Serializable] class fields and elements get instances.
        internal static void Init(object o, int depth = 0)
        {
            // Nested serializable classes are filled only down to depth 7 here, while Unity's
            // serializer allows 10 levels.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType; var v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (Fill(t)) { v = New(t); Init(v, depth + 1); }
                    else continue;
                    f.SetValue(o, v);
                }
                else if (v is Array a && Fill(t.GetElementType()))
                    for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) { var e = New(t.GetElementType()); Init(e, depth + 1); a.SetValue(e, i); }
            }
        }

        /// Instantiate: serialized fields copied deep, references into the copied tree mapped to the copies.
        internal static void Copy(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), map, depth));
        }
        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(Value(e, map, depth));
                    return nl;
            }
            var t = v.GetType();
            if (!Custom(t) || depth > 7) return v;
            var n = t.IsValueType ? v : New(t);
            Copy(v, n, map, depth + 1);
            return n;
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object orig, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = orig as GameObject ?? (orig as Component)?.gameObject;
            if (src == null) { var o = orig.Shallow(); o.name = orig.name + "(Clone)"; return o; }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Life.suspend++;
            try
            {
                root = Make(src, map);
                foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                    if (kv.Key is Component c && c is not Transform) Serializer.Copy(c, kv.Value, map);
                root.name = src.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { Life.suspend--; }
            if (Life.suspend == 0) Life.Tree(root);
            return orig is GameObject ? root : map[orig];
        }

        static GameObject Make(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
            map[s] = g;
            if (s.transform is RectTransform) g.transform.Swap();
            g.transform.CopyFrom(s.transform);
            map[s.transform] = g.transform;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g; g.comps.Add(n); map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (var ch in s.transform.children)
            {
                var t = Make(ch.gameObject, map).transform;
                t._parent = g.transform; g.transform.children.Add(t);
            }
            return g;
        }
    }
}
