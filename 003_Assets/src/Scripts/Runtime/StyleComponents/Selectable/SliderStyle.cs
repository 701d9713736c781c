/*
 * Styles a Slider from one inspector-assigned SliderStyleSettings. When applying, it tints a
 * separate background Image with the settings' background color. It also gives the slider
 * color-tint colors for idle, hover, pressed and disabled. OnApplyStyle uses the Slider that
 * OnRewire looked up.
 */
using Zallabex.ALRAREL.StyleSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Slider))]
    internal sealed class SliderStyle : StyleBase
    {
        // ReSharper disable UnassignedField.Local
        [SerializeField]
        private SliderStyleSettings _style;

        [SerializeField]
        private Image _background;
        // ReSharper restore UnassignedField.Local

        private Slider _slider;

        protected override void OnRewire()
        {
            _slider = GetComponent<Slider>();
        }

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override void OnApplyStyle()
        {
            _slider.transition = Selectable.Transition.ColorTint;
            _background.color = _style.GetBackgroundColor();
            // fadeDuration is left at the struct default of zero, so these colors switch without a
            // fade.
            _slider.colors = new ColorBlock
            {
                normalColor = _style.IdleColor,
                highlightedColor = _style.HoverColor,
                pressedColor = _style.OnPressColor,
                selectedColor = _style.HoverColor,
                disabledColor = _style.DisabledColor,
                colorMultiplier = 1
            };
        }
    }
}
