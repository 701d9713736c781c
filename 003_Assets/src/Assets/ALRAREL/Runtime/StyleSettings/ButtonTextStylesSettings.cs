/*
 * Maps each button type to the conditional text style used on that button, with the same three-way
 * switch as the button style asset.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Button Texts")]
    internal sealed class ButtonTextStylesSettings : StyleSettingsBase, ITypeDependentStylesSettings<ButtonType, ConditionalTextStyleSettings>
    {
        [SerializeField, Required]
        private ConditionalTextStyleSettings _primary;

        [SerializeField, Required]
        private ConditionalTextStyleSettings _secondary;

        [SerializeField, Required]
        private ConditionalTextStyleSettings _tertiary;

        public ConditionalTextStyleSettings GetSettings(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Primary:
                    return _primary;
                case ButtonType.Secondary:
                    return _secondary;
                case ButtonType.Tertiary:
                    return _tertiary;
                // Any type other than the three handled ones, such as an integer cast to
                // ButtonType, throws ArgumentOutOfRangeException carrying the value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
