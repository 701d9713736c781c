/*
 * Returns the same inspector-assigned style on every call to SelectableColorStyleBase, which turns
 * its idle, hover, pressed and disabled colors into the Selectable's tint colors.
 */
using Zallabex.ALRAREL.StyleSettings;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleComponents
{
    internal sealed class SelectableColorStyle : SelectableColorStyleBase
    {
        // ReSharper disable UnassignedField.Local, UnusedAutoPropertyAccessor.Local
        [Required, SerializeField]
        private SelectableUIStyleSettingsBase _style;
        // ReSharper restore UnassignedField.Local, UnusedAutoPropertyAccessor.Local

        protected override SelectableStyleSettingsBase GetCurrentSelectableStyle()
        {
            return _style;
        }
    }
}
