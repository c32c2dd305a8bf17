// Part of the plain stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object x ? ReferenceEquals(this, x) : o == null && destroyed;
        public override int GetHashCode() => id;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            if (go.transform.parent is null) go.persistent = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, false, position, rotation);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Walk(true).SelectMany(g => g.comps).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, persistent, prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.all.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.parent is null || tr.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.Refresh(this);
        }
        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return tr as RectTransform ?? SwapToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Sync(mb);
            return c;
        }
        RectTransform SwapToRect()
        {
            var old = tr;
            var rt = new RectTransform { lp = old.lp, lr = old.lr, ls = old.ls, parentTr = old.parentTr };
            rt.kids.AddRange(old.kids);
            foreach (var k in rt.kids) k.parentTr = rt;
            if (old.parentTr is object) old.parentTr.kids[old.parentTr.kids.IndexOf(old)] = rt;
            rt.go = this;
            comps[comps.IndexOf(old)] = rt;
            tr = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Visit(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.comps.OfType<T>());
                foreach (var k in g.tr.kids.ToArray()) Visit(k.go);
            }
            Visit(this);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t is object; t = t.parent) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var mb in comps.OfType<MonoBehaviour>().ToArray())
            {
                var ms = Engine.MethodsNamed(mb.GetType(), methodName).Where(m => m.GetParameters().Length <= 1).ToList();
                var m = ms.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? ms.FirstOrDefault();
                if (m is null) continue;
                found = true;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                Engine.Call(mb, m, args);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.Walk(true).FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Walk(true).FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Walk(true).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go?.name; set { if (go is object) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (this is MonoBehaviour mb) Engine.Sync(mb); }
        }
        public bool isActiveAndEnabled => this is MonoBehaviour mb ? mb.onEnabled : on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal Engine.LifeCycle lc;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.MethodsNamed(GetType(), methodName).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length == (value == null ? 0 : 1));
            if (m is null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine is object) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var r in Engine.routines) if (r.owner == this && r.stack.Contains(routine)) r.done = true; }
        public void StopCoroutine(string methodName) { foreach (var r in Engine.routines) if (r.owner == this && r.method == methodName) r.done = true; }
        public void StopAllCoroutines() => Engine.StopRoutines(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.name == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction { internal Func<bool> cond; public WaitUntil(Func<bool> predicate) { cond = predicate; } }
    public sealed class WaitWhile : YieldInstruction { internal Func<bool> cond; public WaitWhile(Func<bool> predicate) { cond = () => !predicate(); } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal long afterFrame;
        internal double until;
        internal object waitOn;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
