// Stand-in for UnityEngine.UI's InputField (Unity UI package): an EditableText whose label shows the text masked for
// passwords and pins.
namespace UnityEngine.UI
{
    public class InputField : EditableText<Text>
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin }

        [SerializeField] private ContentType m_ContentType;

        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }

        protected override void ShowLabel(string text) =>
            m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', text.Length) : text;
    }
}
