/*
 * Produces a text style that matches a base FontTypeAndOpacity in every property except Size,
 * which is multiplied by _scale. GetCurrentStyle resolves the base against Fundamentals and wraps
 * it in a new CustomStyle on each call. The wrapper reads the base style's properties when they
 * are asked for, rather than copying them up front.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Custom Text")]
    internal sealed class CustomTextStyleSettings : TextStyleSettingsBase
    {
        [SerializeField]
        private FontTypeAndOpacity _baseStyle = new FontTypeAndOpacity();

        /// <summary>
        /// Integer multiplier for Size; the default of 2 doubles it. Zero or negative values are
        /// passed through without any check.
        /// </summary>
        [SerializeField]
        private int _scale = 2;

        protected override IFontStyle GetCurrentStyle()
        {
            return new CustomStyle(_baseStyle.GetFontStyle(Fundamentals), _scale);
        }

        /// <summary>
        /// Decorator around another IFontStyle. Every member delegates to the wrapped style except
        /// Size.
        /// </summary>
        private sealed class CustomStyle : IFontStyle
        {
            [NotNull]
            private readonly IFontStyle _baseStyle;

            private readonly int _scale;

            public CustomStyle([NotNull] IFontStyle baseStyle, int scale)
            {
                // Rejects a null base right away, since every property would otherwise fail later
                // when it is read.
                _baseStyle = baseStyle ?? throw new ArgumentNullException(nameof(baseStyle));
                _scale = scale;
            }

            public Color Color
            {
                get { return _baseStyle.Color; }
            }

            public Font Font
            {
                get { return _baseStyle.Font; }
            }

            public int LineHeight
            {
                get { return _baseStyle.LineHeight; }
            }

            public FontOpacity Opacity
            {
                get { return _baseStyle.Opacity; }
            }

            public int Size
            {
                // Example: a base size of 14 with the default scale of 2 gives 28. Very large
                // products overflow int in the usual unchecked way.
                get { return _baseStyle.Size * _scale; }
            }

            public FontStyle Style
            {
                get { return _baseStyle.Style; }
            }

            public TMPro.TMP_FontAsset TextMeshProFont
            {
                get { return _baseStyle.TextMeshProFont; }
            }

            public TMPro.FontStyles TextMeshProStyle
            {
                get { return _baseStyle.TextMeshProStyle; }
            }

            public FontType Type
            {
                get { return _baseStyle.Type; }
            }
        }
    }
}
