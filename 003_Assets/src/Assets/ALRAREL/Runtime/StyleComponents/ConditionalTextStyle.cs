/*
 * Gives ConditionalTextStyleBase a single ConditionalTextStyleSettings asset. That asset resolves
 * the regular or alternative font style from the flag passed in, and the same asset is reported as
 * the current style.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using ConditionalTextStyleSettings = Zallabex.ALRAREL.StyleSettings.ConditionalTextStyleSettings;

namespace Zallabex.ALRAREL.StyleComponents
{
    public sealed class ConditionalTextStyle : ConditionalTextStyleBase
    {
        [SerializeField, Required]
        private ConditionalTextStyleSettings _style;

        protected override IFontStyle GetCurrentFontStyle(bool useAlternativeStyle)
        {
            return _style.GetStyle(useAlternativeStyle);
        }

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }
    }
}
