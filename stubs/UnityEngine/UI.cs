// Part of the plain stand-in for the Unity engine: UnityEvents, the UI components and the EventSystems interfaces.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        internal UnityEventBase Copy() { var c = (UnityEventBase)MemberwiseClone(); c.calls = new List<Delegate>(calls); return c; }
        protected void Add(Delegate d) => calls.Add(d);
        protected void Fire(params object[] args)
        {
            foreach (var d in calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Fire();
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }
    public class PointerEventData
    {
        public PointerEventData() { }
        /// <summary>
        /// The event system argument is dropped here, whereas Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        /// <summary>
        /// Only the active-and-enabled check is made here, whereas Unity's Button also ignores
        /// clicks that are not from the left button or that arrive while it is not interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }
        void Set(float input)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
    }
}
