// Stand-in for Sirenix Odin Inspector (editor-only inspector attributes): attributes only, they change nothing at run time.
namespace Sirenix.OdinInspector
{
    using System;

    public enum InfoMessageType { None, Info, Warning, Error }

    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public abstract class OdinAttribute : Attribute
    {
    }

    public sealed class RequiredAttribute : OdinAttribute
    {
    }

    public sealed class ChildGameObjectsOnlyAttribute : OdinAttribute
    {
    }

    public sealed class AssetsOnlyAttribute : OdinAttribute
    {
    }

    public sealed class ShowInInspectorAttribute : OdinAttribute
    {
    }

    public sealed class ReadOnlyAttribute : OdinAttribute
    {
    }

    public sealed class ButtonAttribute : OdinAttribute
    {
    }

    public sealed class ValueDropdownAttribute : OdinAttribute
    {
        public ValueDropdownAttribute(string valuesGetter) => ValuesGetter = valuesGetter;

        public string ValuesGetter { get; }

        public bool ExpandAllMenuItems { get; set; }

        public string DropdownTitle { get; set; }

        public bool IsUniqueList { get; set; }
    }

    public sealed class InfoBoxAttribute : OdinAttribute
    {
        /// <summary>
        /// The message, type and visibility condition are dropped in this stub; Odin's
        /// InfoBoxAttribute keeps them for its drawer to read.
        /// </summary>
        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info, string visibleIfMemberName = null)
        {
        }
    }

    public sealed class DetailedInfoBoxAttribute : OdinAttribute
    {
        public DetailedInfoBoxAttribute(string message, string details, InfoMessageType infoMessageType = InfoMessageType.Info, string visibleIf = null)
        {
        }
    }

    public sealed class ShowIfAttribute : OdinAttribute
    {
        public ShowIfAttribute(string condition, object optionalValue = null)
        {
        }
    }

    public sealed class EnableIfAttribute : OdinAttribute
    {
        public EnableIfAttribute(string condition)
        {
        }
    }

    public sealed class PropertyOrderAttribute : OdinAttribute
    {
        /// <summary>
        /// The order is dropped here, so nothing can read it back; Odin's attribute keeps it as
        /// Order.
        /// </summary>
        public PropertyOrderAttribute(float order)
        {
        }
    }

    public sealed class InlineEditorAttribute : OdinAttribute
    {
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIAndHeader)
        {
        }
    }
}
