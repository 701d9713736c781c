// Stand-in for UnityEngine.UI's Slider, Scrollbar and ScrollRect (Unity UI package): clamped values with their
// onValueChanged events; a Slider follows the pointer along its rect when pressed or dragged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private Direction m_Direction;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public virtual float value { get => m_Value; set => Set(value, true); }

        public float normalizedValue
        {
            get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value);
            set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        protected virtual void Set(float input, bool sendCallback)
        {
            // Only the stored value changes; Unity's Slider also moves its fill and handle rects
            // to match.
            var clamped = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) clamped = Mathf.Round(clamped);
            if (m_Value == clamped) return;
            m_Value = clamped;
            if (sendCallback) m_OnValueChanged.Invoke(clamped);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            Follow(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData) => Follow(eventData);

        private void Follow(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || !(transform is RectTransform rt)) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out var local)) return;
            var r = rt.rect;
            var vertical = m_Direction == Direction.BottomToTop || m_Direction == Direction.TopToBottom;
            // The pointer is measured across the slider's own rect, while Unity measures it across
            // the handle's (or fill's) parent rect and keeps the offset from where the handle was
            // grabbed.
            var t = vertical ? Mathf.InverseLerp(r.yMin, r.yMax, local.y) : Mathf.InverseLerp(r.xMin, r.xMax, local.x);
            normalizedValue = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom ? 1f - t : t;
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Unity's Scrollbar also has TopToBottom, which this enum lacks.
        /// </summary>
        public enum Direction { LeftToRight, RightToLeft, BottomToTop }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private Direction m_Direction;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get => m_Direction; set => m_Direction = value; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp01(value);
                if (m_Value == value) return;
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    // The scroll position is held as the normalized position (0 = left/bottom, 1 = right/top) and reported through
    // onValueChanged and the vertical scrollbar; the content is not moved.
    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = value.y;
                m_OnValueChanged.Invoke(value);
            }
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }

        // A scroll moves the position by the delta (times scrollSensitivity) in pixels over the part of the content
        // that lies outside the viewport.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var view = (m_Viewport != null ? m_Viewport : (RectTransform)transform).rect.size;
            var hidden = m_Content.rect.size - view;
            var delta = data.scrollDelta * m_ScrollSensitivity;
            var position = m_NormalizedPosition;
            // A delta on the other axis is dropped here, while Unity gives a rect that scrolls on
            // one axis only the larger of the two deltas for that axis.
            if (m_Horizontal && hidden.x > 0f) position.x = Mathf.Clamp01(position.x - delta.x / hidden.x);
            if (m_Vertical && hidden.y > 0f) position.y = Mathf.Clamp01(position.y + delta.y / hidden.y);
            normalizedPosition = position;
        }
    }
}
