/*
 * Resolves a single FontTypeAndOpacity against Fundamentals into an IFontStyle each time
 * CurrentStyle is read.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Text")]
    internal sealed class TextStyleSettings : TextStyleSettingsBase
    {
        [SerializeField]
        private FontTypeAndOpacity _typeAndOpacity = new FontTypeAndOpacity();

        protected override IFontStyle GetCurrentStyle()
        {
            return _typeAndOpacity.GetFontStyle(Fundamentals);
        }
    }
}
