/*
 * Sets only the color of the TextMeshPro text on this object from an inspector-assigned
 * color-and-opacity setting. OnRewire finds the text component, and StyleBase tracks the setting's
 * updates.
 */
using Zallabex.ALRAREL.StyleSettings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [DisallowMultipleComponent, RequireComponent(typeof(TMP_Text))]
    internal sealed class TextMeshProColorStyle : StyleBase
    {
        private TMP_Text _label;

        // ReSharper disable UnassignedField.Global
        [SerializeField]
        private ColorAndOpacitySettingsBase _style;
        // ReSharper restore UnassignedField.Global

        protected override void OnRewire()
        {
            _label = GetComponent<TMP_Text>();
        }

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override void OnApplyStyle()
        {
            _label.color = _style.Color;
        }
    }
}
