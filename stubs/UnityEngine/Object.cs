// Part of the plain stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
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
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            if (go.transform.parent is null) go.persistent = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, persistent, prefab;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.all.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.parent is null || tr.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.Refresh(this);
        }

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

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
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
            if (!found)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.Walk(true).FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Walk(true).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        /// <summary>
        /// Only the getter is overridden, so assigning name on a component goes to the inherited
        /// setter and stores it on the component while the GameObject keeps its name. In Unity,
        /// setting a component's name renames its GameObject.
        /// </summary>
        public override string name => go?.name;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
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

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.MethodsNamed(GetType(), methodName).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length == 0);
            if (m is null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, null));
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
    }

    public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal long afterFrame;
        internal double until;
        internal WWW waitOn;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
