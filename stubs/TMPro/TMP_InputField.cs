// Stand-in for TextMesh Pro's TMP_InputField (TMPro package): an EditableText with a TMP_Text label and onSubmit,
// raised by the host's Enter key before the edit ends.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : EditableText<TMP_Text>
    {
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();

        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }

        protected override void ShowLabel(string text) => m_TextComponent.text = text;

        // The host's Enter key: submits and ends the edit.
        internal void Submit()
        {
            if (!m_Focused) return;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
    }
}
