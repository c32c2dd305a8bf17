// Part of the plain stand-in for the Unity engine: Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Transform parent => parentTr;
        public Transform root { get { var t = this; while (t.parentTr is object) t = t.parentTr; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/')) { t = t?.kids.FirstOrDefault(k => k.name == part); }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTr)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            parentTr?.kids.Remove(this);
            parentTr = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            if (was != go.activeInHierarchy) Engine.Refresh(go);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public int GetSiblingIndex() => parentTr is null ? Engine.Roots.ToList().IndexOf(go) : parentTr.kids.IndexOf(this);
        /// <summary>
        /// A root transform keeps its place here, whereas Unity's SetSiblingIndex also reorders
        /// root objects within their scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentTr is null) return;
            parentTr.kids.Remove(this);
            parentTr.kids.Insert(Mathf.Clamp(index, 0, parentTr.kids.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentTr is null ? ls : Vector3.Scale(parentTr.lossyScale, ls);
        public Quaternion rotation
        {
            get => parentTr is null ? lr : parentTr.rotation * lr;
            set { var r = Norm(value); lr = parentTr is null ? r : Quaternion.Inverse(parentTr.rotation) * r; }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentTr is null ? lp : parentTr.TransformPoint(lp);
            set => lp = parentTr is null ? value : parentTr.InverseTransformPoint(value);
        }
        static Quaternion Norm(Quaternion q)
        {
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// This reads and writes only the local x and y, whereas in Unity anchoredPosition is the
        /// pivot's offset from the anchor reference point and equals localPosition only for some
        /// anchor and pivot setups.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
    }
}
