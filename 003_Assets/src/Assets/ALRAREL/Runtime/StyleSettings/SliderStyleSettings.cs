/*
 * Reuses the selectable UI state colours for a slider and adds a background colour, resolved from
 * the UI palette on each call.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Slider")]
    internal sealed class SliderStyleSettings : SelectableUIStyleSettingsBase
    {
        [SerializeField, Tooltip("Color definition for the background of the slider.")]
        private UIColorAndOpacity _backgroundColor = new UIColorAndOpacity();

        public Color GetBackgroundColor()
        {
            return _backgroundColor.GetColor(Colors);
        }
    }
}
