/*
 * Colors a progress bar from an inspector-assigned ProgressBarStyleSettings. The Image on this
 * object gets the bar background color, and the separately assigned fill graphic gets the active
 * bar color. OnRewire finds the background Image, so it must have run before OnApplyStyle.
 */
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleSettings;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Image))]
    internal sealed class ProgressBarStyle : StyleBase
    {
        private Image _background;

        // ReSharper disable UnassignedField.Global
        [Required, SerializeField]
        private Graphic _activeFill;

        [Required, SerializeField]
        private ProgressBarStyleSettings _style;
        // ReSharper restore UnassignedField.Global

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override void OnApplyStyle()
        {
            _background.color = _style.BarBackground;
            _activeFill.color = _style.ActiveBar;
        }

        protected override void OnRewire()
        {
            _background = GetComponent<Image>();
        }
    }
}
