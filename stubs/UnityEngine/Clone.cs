// Part of the plain stand-in for the Unity engine: Instantiate's deep copy of a GameObject tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] stops = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object), typeof(ValueType) };

        internal static Object Instantiate(Object original, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (a, b) in pairs) CopyFields(a, b, map, a.GetType());
            root.tr.lp = pos; root.tr.lr = rot;
            Engine.Refresh(root);
            return map[original] as Object;
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name, s.tr is RectTransform) { tag = s.tag, self = s.self };
            map[s] = d; map[s.tr] = d.tr;
            d.tr.lp = s.tr.lp; d.tr.lr = s.tr.lr; d.tr.ls = s.tr.ls;
            if (parent is object) { d.tr.parentTr = parent; parent.kids.Add(d.tr); }
            pairs.Add((s.tr, d.tr));
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                d.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var k in s.tr.kids) CopyTree(k.go, d.tr, map, pairs);
            return d;
        }

        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            // Gathers every instance field, private and non-serialized ones too, so the clone
            // takes them all. Unity's Instantiate copies only serialized fields, and the rest keep
            // their initial values.
            for (var c = t; c is object && !stops.Contains(c); c = c.BaseType)
                list.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[t] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, Type t)
        {
            foreach (var f in Fields(t))
                if (Copy(f.GetValue(src), map, out var v)) f.SetValue(dst, v);
        }

        // false: a type the engine does not copy, so the copy keeps its own initial value
        static bool Copy(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v is null || v is string) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType) return true;
            if (v is UnityEventBase e) { result = e.Copy(); return true; }
            if (map.TryGetValue(v, out var done)) { result = done; return true; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, out var x) ? x : a.GetValue(i), i);
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(Copy(x, map, out var y) ? y : x);
                result = nl; return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                // Recording the copy before filling it keeps a shared or self-referencing object
                // shared in the clone. Unity serializes such plain objects by value into separate
                // copies.
                map[v] = n;
                CopyFields(v, n, map, t);
                result = n; return true;
            }
            return false;
        }
    }
}
