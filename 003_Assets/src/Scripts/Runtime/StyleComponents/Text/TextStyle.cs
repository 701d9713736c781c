/*
 * Works like TextMeshProStyle for legacy UI Text. StyleBase watches the inspector-assigned text
 * style setting, and its CurrentStyle is the font style TextStyleBase applies when no override is
 * set.
 */
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    internal sealed class TextStyle : TextStyleBase
    {
        // ReSharper disable UnassignedField.Local
        [Required, InlineEditor(InlineEditorModes.GUIOnly), SerializeField]
        private TextStyleSettingsBase _style;

        // ReSharper restore UnassignedField.Local

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override IFontStyle GetCurrentFontStyle()
        {
            return _style.CurrentStyle;
        }
    }
}
