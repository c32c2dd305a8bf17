// Part of the plain stand-in for the Unity engine: Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Transform parent { get => parentTr; set => SetParent(value); }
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
        public bool IsChildOf(Transform p) { for (var t = this; t is object; t = t.parentTr) if (t == p) return true; return false; }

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
        public void SetSiblingIndex(int index)
        {
            if (parentTr is null) return;
            parentTr.kids.Remove(this);
            parentTr.kids.Insert(Mathf.Clamp(index, 0, parentTr.kids.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Norm(value); }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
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

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
    }
}
