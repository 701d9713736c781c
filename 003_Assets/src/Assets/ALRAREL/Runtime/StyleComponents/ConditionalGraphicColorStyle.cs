/*
 * Colours a Graphic from one of two ColorAndOpacitySettingsBase assets, chosen by
 * _useAlternativeStyle. GetCurrentStyle and GetColor both go through the same selector, so the
 * style reported to the base class and the colour applied always come from the same asset.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using ColorAndOpacitySettingsBase = Zallabex.ALRAREL.StyleSettings.ColorAndOpacitySettingsBase;

namespace Zallabex.ALRAREL.StyleComponents
{
    public sealed class ConditionalGraphicColorStyle : GraphicColorStyleBase
    {
        [SerializeField, Required]
        private ColorAndOpacitySettingsBase _regularStyle;

        [SerializeField, Required]
        private ColorAndOpacitySettingsBase _alternativeStyle;
        
        [SerializeField]
        private bool _useAlternativeStyle;

        public void UseAlternativeStyle(bool value)
        {
            // The flag is stored before Invalidate, so the refresh sees the new selection.
            _useAlternativeStyle = value;
            Invalidate();
        }

        protected override IStyle GetCurrentStyle()
        {
            return GetCurrentGraphicStyle();
        }

        protected override Color GetColor()
        {
            return GetCurrentGraphicStyle().Color;
        }

        private ColorAndOpacitySettingsBase GetCurrentGraphicStyle()
        {
            // true selects _alternativeStyle and false selects _regularStyle.
            return _useAlternativeStyle ? _alternativeStyle : _regularStyle;
        }
    }
}
