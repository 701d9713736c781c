// The part the stand-ins of UnityEngine.UI's InputField and TextMesh Pro's TMP_InputField share (NOT Unity API): the
// text with onValueChanged, focus (selected or ActivateInputField) and onEndEdit when the edit ends; the label shows
// the text, the placeholder only while it is empty. Typing comes from the host through PointerInput.Type.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class EditableText<TLabel> : Selectable where TLabel : Graphic
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected TLabel m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        protected bool m_Focused;

        public TLabel textComponent { get => m_TextComponent; set { m_TextComponent = value; ForceLabelUpdate(); } }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public bool isFocused => m_Focused;

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                ForceLabelUpdate();
                m_OnValueChanged.Invoke(value);
            }
        }

        // Shows the text (as the field shows it) on the label.
        protected abstract void ShowLabel(string text);

        public void ForceLabelUpdate()
        {
            if (m_TextComponent != null) ShowLabel(m_Text);
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            ForceLabelUpdate();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public void ActivateInputField()
        {
            // Focus comes at once here, while Unity's input fields set it at their next LateUpdate
            // and also need a text component.
            if (IsActive() && IsInteractable()) m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            ActivateInputField();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }
    }
}
