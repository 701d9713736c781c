/*
 * Builds a colour from the support palette, then replaces its alpha with the level for _opacity,
 * so the palette colour's own alpha is discarded.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Support Color")]
    internal sealed class SupportColorAndOpacitySettings : ColorAndOpacitySettingsBase
    {
        [SerializeField]
        private SupportColor _color;
        
        [SerializeField]
        private Opacity _opacity;

        protected override Color GetColor()
        {
            var value = Colors.GetSupportColor(_color);
            // Color is a struct, so changing value.a alters only this local copy before it is
            // returned.
            value.a = Colors.GetAlpha(_opacity);
            return value;
        }
    }
}
