/*
 * Sets a button's background sprite according to its ButtonType. The generic base is parameterised
 * with ButtonType, ButtonStylesSettings and ButtonStyleSettings. OnApplyStyle receives one
 * ButtonStyleSettings entry and copies its Background onto the sibling Image.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using ButtonStyleSettings = Zallabex.ALRAREL.StyleSettings.ButtonStyleSettings;
using ButtonStylesSettings = Zallabex.ALRAREL.StyleSettings.ButtonStylesSettings;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    internal sealed class ButtonStyle : TypeDependentStyleBase<ButtonType, ButtonStylesSettings, ButtonStyleSettings>
    {
        private Image _image;

        public void ChangeButtonType(ButtonType type)
        {
            // Type is stored before Invalidate is called, so the refresh reads the new value.
            Type = type;
            Invalidate();
        }

        protected override void OnRewire()
        {
            base.OnRewire();
            // _image is cached here and dereferenced in OnApplyStyle, so OnRewire has to run
            // before any style is applied.
            _image = GetComponent<Image>();
        }

        protected override void OnApplyStyle(ButtonStyleSettings style)
        {
            _image.sprite = style.Background;
        }
    }
}
