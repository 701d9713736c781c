/*
 * Sets the sprite of the Image on this object to the one that the inspector-assigned
 * theme-dependent sprite setting provides. StyleBase's theme and update subscriptions on that
 * setting lead to reapplying.
 */
using Zallabex.ALRAREL.StyleSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Image))]
    internal sealed class ThemeDependentImageStyle : StyleBase
    {
        private Image _image;

        // ReSharper disable UnassignedField.Local
        [SerializeField]
        private ThemeDependentSpriteSettings _style;
        // ReSharper restore UnassignedField.Local

        protected override IStyle GetCurrentStyle()
        {
            return _style;
        }

        protected override void OnApplyStyle()
        {
            _image.sprite = _style.Sprite;
        }

        protected override void OnRewire()
        {
            _image = GetComponent<Image>();
        }
    }
}
