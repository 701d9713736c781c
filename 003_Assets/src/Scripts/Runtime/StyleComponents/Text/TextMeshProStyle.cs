/*
 * Uses one inspector-assigned text style setting in two ways. StyleBase watches it for theme and
 * update events. Through its CurrentStyle, it is also the font style TextMeshProStyleBase applies
 * when no override is set.
 */
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleComponents
{
    internal sealed class TextMeshProStyle : TextMeshProStyleBase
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
