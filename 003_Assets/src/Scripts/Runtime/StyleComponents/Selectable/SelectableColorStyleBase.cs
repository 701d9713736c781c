/*
 * Turns selectable style settings into a color-tint ColorBlock on the attached Selectable.
 * GetCurrentStyle caches whatever the subclass returns in _selectableStyle, and OnApplyStyle reads
 * that cache. Applying therefore depends on StyleBase having fetched the style first; StyleBase's
 * revalidation applies only after it gets a non-null style.
 */
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [DisallowMultipleComponent, RequireComponent(typeof(Selectable))]
    public abstract class SelectableColorStyleBase : StyleBase
    {
        private Selectable _selectable;
        private SelectableStyleSettingsBase _selectableStyle;

        // ReSharper disable UnassignedField.Global, FieldCanBeMadeReadOnly.Global, ConvertToConstant.Global
        [SerializeField]
        private float _fadeDuration = 0.25f;
        // ReSharper restore UnassignedField.Global, FieldCanBeMadeReadOnly.Global, ConvertToConstant.Global

        [CanBeNull]
        protected abstract SelectableStyleSettingsBase GetCurrentSelectableStyle();

        protected sealed override IStyle GetCurrentStyle()
        {
            return _selectableStyle = GetCurrentSelectableStyle();
        }

        protected override void OnRewire()
        {
            _selectable = GetComponent<Selectable>();
        }

        protected override void OnApplyStyle()
        {
            _selectable.transition = Selectable.Transition.ColorTint;
            var colors = GetColorBlock();
            // A multiplier of 1 leaves the style colors unscaled.
            colors.colorMultiplier = 1;
            colors.fadeDuration = _fadeDuration;
            _selectable.colors = colors;
        }

        private ColorBlock GetColorBlock()
        {
            // Selected uses the hover color, so a keyboard-selected control looks the same as a
            // hovered one.
            return new ColorBlock
            {
                disabledColor = _selectableStyle.DisabledColor,
                highlightedColor = _selectableStyle.HoverColor,
                normalColor = _selectableStyle.IdleColor,
                pressedColor = _selectableStyle.OnPressColor,
                selectedColor = _selectableStyle.HoverColor
            };
        }
    }
}
