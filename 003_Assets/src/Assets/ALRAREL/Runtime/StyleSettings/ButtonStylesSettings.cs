/*
 * Maps each button type to its own style asset, one of three serialized ButtonStyleSettings, so
 * callers pick a style by ButtonType alone.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Buttons")]
    internal sealed class ButtonStylesSettings : StyleSettingsBase, ITypeDependentStylesSettings<ButtonType, ButtonStyleSettings>
    {
        [SerializeField, Required]
        private ButtonStyleSettings _primary;

        [SerializeField, Required]
        private ButtonStyleSettings _secondary;

        [SerializeField, Required]
        private ButtonStyleSettings _tertiary;

        public ButtonStyleSettings GetSettings(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Primary:
                    return _primary;
                case ButtonType.Secondary:
                    return _secondary;
                case ButtonType.Tertiary:
                    return _tertiary;
                // A value other than Primary, Secondary and Tertiary, such as an integer cast to
                // ButtonType, throws instead of returning a default style.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
