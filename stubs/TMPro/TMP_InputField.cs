// Stand-in for TextMesh Pro's TMP_InputField (TMPro package): the text with onValueChanged, focus (selected or
// ActivateInputField), onSubmit and onEndEdit when the edit ends; the text component shows the text, the placeholder
// only while it is empty. Typing comes from the host through PointerInput.Type.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();

        private bool m_Focused;

        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; ForceLabelUpdate(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; ForceLabelUpdate(); } }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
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

        private void ForceLabelUpdate()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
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
            if (IsActive() && IsInteractable()) m_Focused = true;
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        // The host's Enter key: submits and ends the edit.
        internal void Submit()
        {
            if (!m_Focused) return;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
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
