/*
 * Picks a hotspot style by HotspotType through TypeDependentStyleBase. After the base color tint,
 * it sets the glyph sprite, rotates the glyph by the style's Spin degrees about z, and colors the
 * inner "on" image with the style's pressed color.
 */
using Zallabex.ALRAREL.StyleSettings;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    internal sealed class HotspotStyle : TypeDependentStyleBase<HotspotType, HotspotStylesSettings, HotspotStyleSettingsBase>
    {
        // ReSharper disable UnassignedField.Global
        [Required, SerializeField]
        private Image _glyph;

        [Required, SerializeField]
        private Image _coreOn;
        // ReSharper restore UnassignedField.Global

        protected override void OnApplyStyle(HotspotStyleSettingsBase style)
        {
            _glyph.sprite = style.Glyph;
            _glyph.rectTransform.localEulerAngles = new Vector3(0, 0, style.Spin);
            _coreOn.color = style.OnPressColor;
        }
    }
}
