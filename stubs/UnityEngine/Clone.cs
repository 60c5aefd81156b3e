// Stand-in for the Unity engine's Instantiate (a deep clone of the hierarchy with its components,
// references inside the hierarchy pointing at the clones) and for the serializer's placeholders
// that stand for the scene files and art that are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var go = CloneTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
                else if (kv.Key is Transform st) { var dt = (Transform)kv.Value; dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScl = st.localScl; if (st is RectTransform sr) CopyFields(sr, dt, map); }
            if (srcGo.placeholder && srcGo.scene != null) go.active = true; // a placeholder panel or prefab gives an active clone
            var scene = parent != null ? parent.gameObject.scene : SceneManager.activeScene;
            go.transform.parentT = parent;
            MoveToScene(go, scene);
            if (parent != null) parent.children.Add(go.transform); else scene?.roots.Add(go);
            if (pos.HasValue) go.transform.position = pos.Value;
            if (rot.HasValue) go.transform.rotation = rot.Value;
            if (go.activeInHierarchy) Activated(go);
            return original is GameObject ? go : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, active = src.active, placeholder = src.placeholder };
            map[src] = g;
            var tr = g.transform;
            map[src.transform] = tr;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = g;
                g.components.Add(nc);
                nc.OnAttach();
                if (c is Behaviour b) ((Behaviour)nc).isEnabled = b.isEnabled;
                map[c] = nc;
            }
            foreach (var ch in src.transform.children)
            {
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.parentT = tr;
                tr.children.Add(cg.transform);
            }
            return g;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var x = t; x != null && x != typeof(Object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && !IsStandIn(x)) continue;
                    if (IsStandIn(x) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, IsStandIn(f.DeclaringType)));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate _: return v;
                case Array a when !shallow:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
                    return na;
                case IList l when !shallow && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map, false));
                    return nl;
            }
            var t = v.GetType();
            if (!shallow && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var n = Activator.CreateInstance(t, true);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(n, CopyValue(f.GetValue(v), map, false));
                return n;
            }
            return v;
        }

        // ----- placeholders -----
        /// <summary>Fills every public or [SerializeField] field of a UnityEngine.Object type left null
        /// by a scene builder with a blank placeholder, and null arrays and lists with empty ones.</summary>
        internal static void FillPlaceholders(Scene s)
        {
            foreach (var g in s.roots.ToList().SelectMany(Walk).ToList())
                foreach (var c in g.components.ToList())
                    if (c is MonoBehaviour) FillFields(c, s);
        }

        /// <summary>Fills the null fields of one game script, as the serializer would (prefabs too).</summary>
        static HashSet<(object, string)> leftEmpty = new HashSet<(object, string)>();
        /// <summary>Fields that a scene or prefab leaves empty in the inspector: they get no placeholder.</summary>
        public static void LeaveEmpty(object component, params string[] fields)
        {
            foreach (var f in fields) leftEmpty.Add((component, f));
        }

        static int depth;
        public static void FillFields(object c, Scene s)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (leftEmpty.Contains((c, f.Name))) continue;
                if (IsStandIn(f.DeclaringType) || f.GetValue(c) != null && !(f.GetValue(c) is Object o && o.destroyed)) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (typeof(Object).IsAssignableFrom(t)) { var p = Placeholder(t, f.Name, s); if (p != null) f.SetValue(c, p); }
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !IsStandIn(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    if (++depth < 8) FillFields(v, s);
                    depth--;
                    f.SetValue(c, v);
                }
            }
        }

        public static Object Placeholder(Type t, string name, Scene s)
        {
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                var g = NewObject(name, s);
                g.placeholder = true;
                g.active = false;
                return g;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!IsStandIn(t) || t.IsAbstract) return null;
                var g = NewObject(name, s);
                g.placeholder = true;
                return t == typeof(Transform) || t == typeof(RectTransform) ? g.transform : g.AddComponent(t);
            }
            if (t.IsAbstract) return null;
            var a = (Object)Activator.CreateInstance(t, true);
            a.name = name;
            return a;
        }

        static GameObject NewObject(string name, Scene s)
        {
            var g = new GameObject(name, false);
            if (s != null) { g.scene = s; s.roots.Add(g); }
            return g;
        }
    }
}
