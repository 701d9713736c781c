/*
 * Builds a colour from the UI palette with an alpha that depends on the theme. The opacity level
 * is chosen by the theme in Fundamentals and converted through Colors.GetAlpha on every call.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/UI Themed Color")]
    internal sealed class UIColorAndThemedOpacitySettings : ColorAndOpacitySettingsBase
    {
        [SerializeField]
        private UIColor _color;
        
        [SerializeField]
        private Opacity _lightOpacity;
        
        [SerializeField]
        private Opacity _darkOpacity;

        protected override Color GetColor()
        {
            var value = Colors.GetUIColor(_color);
            value.a = Colors.GetAlpha(GetOpacity());
            return value;
        }

        private Opacity GetOpacity()
        {
            // Any theme other than Light falls through to _darkOpacity.
            return Fundamentals.Theme == Theme.Light ? _lightOpacity : _darkOpacity;
        }
    }
}
