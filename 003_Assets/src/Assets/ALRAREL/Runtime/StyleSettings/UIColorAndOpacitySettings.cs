/*
 * Builds a colour from the UI palette and overrides its alpha with the level for _opacity. The
 * palette entry's own alpha is therefore never used.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/UI Color")]
    internal sealed class UIColorAndOpacitySettings : ColorAndOpacitySettingsBase
    {
        [SerializeField]
        private UIColor _color;
        
        [SerializeField]
        private Opacity _opacity;

        protected override Color GetColor()
        {
            var value = Colors.GetUIColor(_color);
            value.a = Colors.GetAlpha(_opacity);
            return value;
        }
    }
}
