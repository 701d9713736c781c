/*
 * Sets the attached Selectable to color tint using the style a subclass returns from
 * GetSelectableStyle. GetCurrentStyle caches that style in _style for OnApplyStyle to read. Unlike
 * SelectableColorStyleBase, this class never sets fadeDuration. It stays at the struct default of
 * zero.
 */
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Selectable))]
    internal abstract class SelectableStyleBase : StyleBase
    {
        [CanBeNull]
        private SelectableStyleSettingsBase _style;

        private Selectable _selectable;

        [CanBeNull]
        protected abstract SelectableStyleSettingsBase GetSelectableStyle();

        protected sealed override IStyle GetCurrentStyle()
        {
            return _style = GetSelectableStyle();
        }

        protected override void OnApplyStyle()
        {
            _selectable.transition = Selectable.Transition.ColorTint;
            // Selected shares the hover color, and the multiplier of 1 leaves colors unscaled.
            _selectable.colors = new ColorBlock
            {
                normalColor = _style.IdleColor,
                highlightedColor = _style.HoverColor,
                pressedColor = _style.OnPressColor,
                selectedColor = _style.HoverColor,
                disabledColor = _style.DisabledColor,
                colorMultiplier = 1
            };
        }

        protected override void OnRewire()
        {
            _selectable = GetComponent<Selectable>();
        }
    }
}
