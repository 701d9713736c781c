/*
 * Stores the spacing for each DividerSize, the line thickness and a UI colour. The colour is
 * resolved through the shared Colors palette from Fundamentals. DividerStyle uses the spacing
 * twice plus the thickness as its preferred height.
 */
using System;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Dividers")]
    public sealed class DividerStylesSettings : StyleSettingsBase
    {
        [SerializeField]
        private float _smallSize = 8f;
        
        [SerializeField]
        private float _mediumSize = 16f;
        
        [SerializeField]
        private float _largeSize = 24f;

        [SerializeField]
        private float _extraLargeSize = 48f;

        [SerializeField]
        private float _dividerHeight = 2f;

        [SerializeField]
        private UIColorAndOpacity _color;

        /// <summary>
        /// Maps the four named sizes to their serialized values, which default to 8, 16, 24 and 48.
        /// Any other value, such as an integer cast to DividerSize, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal float GetHeight(DividerSize size)
        {
            switch (size)
            {
                case DividerSize.Small:
                    return _smallSize;
                case DividerSize.Medium:
                    return _mediumSize;
                case DividerSize.Large:
                    return _largeSize;
                case DividerSize.ExtraLarge:
                    return _extraLargeSize;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size), size, null);
            }
        }

        internal Color BackgroundColor()
        {
            // Evaluated against Colors on every call, not cached.
            return _color.GetColor(Colors);
        }

        internal float DividerHeight()
        {
            return _dividerHeight;
        }
    }
}
