// Part of the plain stand-in for the Unity engine: JsonUtility with the engine's field rules, written through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] stops = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object), typeof(ValueType) };
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj is null) return "";
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw))
                Write(obj, obj.GetType(), 0).WriteTo(w);
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            var type = typeof(T);
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json)) return default;
            var o = New(type, 0);
            Read(Parse(json), o, type, 0);
            return (T)o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite is null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            Read(Parse(json), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }
        static JObject Parse(string json)
        {
            try { return JObject.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
        static bool Named(Type t) => t == typeof(Sprite) || t == typeof(AudioClip);
        static bool Composite(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        static Type Element(Type t) => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Single(Type t) => Plain(t) || typeof(Object).IsAssignableFrom(t) || Composite(t);
        static bool Serializable(Type t) => Single(t) || Element(t) is Type e && Single(e);

        static FieldInfo[] Fields(Type t)
        {
            if (cache.TryGetValue(t, out var fs)) return fs;
            var chain = new List<Type>();
            for (var c = t; c is object && !stops.Contains(c); c = c.BaseType) chain.Insert(0, c);
            return cache[t] = chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                .ToArray();
        }

        static JObject Write(object o, Type t, int depth)
        {
            var j = new JObject();
            foreach (var f in Fields(t))
            {
                var tok = Value(f.GetValue(o), f.FieldType, depth);
                if (tok is object) j[f.Name] = tok;
            }
            return j;
        }

        // null: the field is left out
        static JToken Value(object v, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v));
            if (t.IsPrimitive) return new JValue(v);
            // Only Sprite and AudioClip references are written, as a bare name string, and every
            // other engine object field is left out of the output. Unity instead writes object
            // references as an object holding an instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return Named(t) && v is Object n && n ? new JValue(n.name) : null;
            if (Element(t) is Type e)
            {
                if (typeof(Object).IsAssignableFrom(e) && !Named(e)) return null;
                var a = new JArray();
                if (v is IEnumerable items)
                    foreach (var x in items)
                        a.Add(typeof(Object).IsAssignableFrom(e) ? (x is Object n && n ? new JValue(n.name) : JValue.CreateNull()) : Value(x, e, depth) ?? JValue.CreateNull());
                return a;
            }
            if (depth >= MaxDepth) return null;
            return Write(v ?? New(t, depth + 1), t, depth + 1);
        }

        static void Read(JObject j, object o, Type t, int depth)
        {
            foreach (var f in Fields(t))
                if (j.TryGetValue(f.Name, out var tok) && Parse(tok, f.FieldType, f.GetValue(o), depth, out var v))
                    f.SetValue(o, v);
        }

        // false: the token does not fit, so the field keeps its value
        static bool Parse(JToken tok, Type t, object old, int depth, out object v)
        {
            v = null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (!Named(t)) return false;
                if (tok.Type == JTokenType.Null) return true;
                // A Sprite or AudioClip is read by building a fresh instance that carries only the
                // name (and, for an AudioClip given as an object, its length). Unity instead
                // resolves the reference to an existing object by its instance ID.
                var n = (Object)Activator.CreateInstance(t);
                if (tok is JObject jo)
                {
                    n.name = (string)jo["name"];
                    if (n is AudioClip clip && jo["length"] is JToken len) clip.length = (float)len;
                }
                else if (tok is JValue) n.name = tok.ToString();
                else return false;
                v = n; return true;
            }
            if (tok.Type == JTokenType.Null) return !t.IsValueType;
            if (t == typeof(string)) { if (!(tok is JValue)) return false; v = tok.ToString(); return true; }
            if (t.IsEnum)
            {
                if (tok.Type == JTokenType.String) v = Enum.Parse(t, (string)tok);
                else if (tok.Type == JTokenType.Integer || tok.Type == JTokenType.Float) v = Enum.ToObject(t, Convert.ToInt64((double)tok));
                else return false;
                return true;
            }
            if (t.IsPrimitive)
            {
                if (!(tok is JValue jv) || jv.Value is null) return false;
                try { v = Convert.ChangeType(jv.Value, t, CultureInfo.InvariantCulture); return true; }
                catch (Exception x) when (x is FormatException || x is InvalidCastException || x is OverflowException) { return false; }
            }
            if (Element(t) is Type e)
            {
                if (!(tok is JArray arr) || typeof(Object).IsAssignableFrom(e) && !Named(e)) return false;
                var items = arr.Select(x => Parse(x, e, null, depth, out var y) ? y : (e.IsValueType ? Activator.CreateInstance(e) : null)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); v = a; }
                else { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); v = l; }
                return true;
            }
            if (!(tok is JObject obj) || depth >= MaxDepth) return false;
            v = old ?? New(t, depth + 1);
            Read(obj, v, t, depth + 1);
            return true;
        }

        static object New(Type t, int depth)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is object)
                return Activator.CreateInstance(t, true);
            var o = RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in Fields(t))
            {
                var ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray && Element(ft) is Type e) f.SetValue(o, Array.CreateInstance(e, 0));
                else if (Element(ft) is object) f.SetValue(o, Activator.CreateInstance(ft));
                else if (Composite(ft) && !ft.IsValueType && depth < MaxDepth) f.SetValue(o, New(ft, depth + 1));
            }
            return o;
        }
    }
}
