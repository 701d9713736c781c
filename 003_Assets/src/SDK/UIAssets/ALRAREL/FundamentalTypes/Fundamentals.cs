/*
 * Holds the basic style settings in one asset and serves as its own colour and typography source.
 * Colours come from the light or dark palette chosen by the current theme, each category an array
 * indexed by its enum. Opacities and font definitions are arrays indexed the same way, so each
 * array must list its entries in its enum's order. Changing Theme raises ThemeChanged, and later
 * lookups read the other palette. Font styles are built new on each call from the font table, the
 * palette's font colours and the two font assets.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using FontStyle = UnityEngine.FontStyle;

namespace Zallabex.ALRAREL
{
    /// <summary> The core style settings: the current theme, the colours of each theme and the typography. </summary>
    [CreateAssetMenu(menuName = Constants.StyleSettingsMenuNamePrefix + "Fundamentals")]
    public sealed class Fundamentals : ScriptableObject, IFundamentals, IColors, ITypography
    {
        [SerializeField]
        private Theme _theme;

        /// <summary>
        /// Served unchanged through Scale; no lookup here applies it.
        /// </summary>
        [SerializeField]
        private int _scale = 1;

        [SerializeField, Tooltip("Alpha of each opacity, in the order of Opacity.")]
        private float[] _opacities = new float[0];

        [SerializeField]
        private Palette _light = new Palette();

        [SerializeField]
        private Palette _dark = new Palette();

        [SerializeField, Tooltip("Size, line height and weight of each font type, in the order of FontType.")]
        private FontDefinition[] _fonts = new FontDefinition[0];

        [SerializeField]
        private Font _font;

        [SerializeField]
        private TMP_FontAsset _textMeshProFont;

        public event Action ThemeChanged;

        public IColors Colors => this;

        public int Scale => _scale;

        public Theme Theme
        {
            get => _theme;
            set
            {
                if (_theme == value) return;
                _theme = value;
                ThemeChanged?.Invoke();
            }
        }

        public ITypography Typography => this;

        [NotNull]
        private Palette Current => _theme == Theme.Dark ? _dark : _light;

        /// <summary>
        /// An enum value past the end of the array throws IndexOutOfRangeException; an empty
        /// _opacities fails on any lookup.
        /// </summary>
        public float GetAlpha(Opacity opacity) => _opacities[(int) opacity];

        public Color GetBaseColor(BaseColor color) => Current.Base[(int) color];

        public Color GetFontColor(FontOpacity opacity) => Current.Font[(int) opacity];

        public IFontStyle GetFontStyle(FontSettings settings) =>
            new TypeStyle(settings, _fonts[(int) settings.Type], GetFontColor(settings.Opacity), _font, _textMeshProFont);

        public Color GetFunctionalColor(FunctionalColor color) => Current.Functional[(int) color];

        public Color GetSupportColor(SupportColor color) => Current.Support[(int) color];

        public Color GetUIColor(UIColor color) => Current.UI[(int) color];

        private void OnEnable()
        {
            // font files are art the settings do not carry: a blank font stands in
            if (_font == null) _font = new Font(name);
        }

        [Serializable]
        private sealed class Palette
        {
            /// <summary>
            /// Each array holds one colour for each value of its enum, in enum order.
            /// </summary>
            public Color[] UI = new Color[0];
            public Color[] Support = new Color[0];
            public Color[] Font = new Color[0];
            public Color[] Base = new Color[0];
            public Color[] Functional = new Color[0];
        }

        [Serializable]
        private sealed class FontDefinition
        {
            public int Size;
            public int LineHeight;
            public bool Bold;
        }

        private sealed class TypeStyle : IFontStyle
        {
            internal TypeStyle(FontSettings settings, [NotNull] FontDefinition definition, Color color, Font font, TMP_FontAsset textMeshProFont)
            {
                Color = color;
                Font = font;
                LineHeight = definition.LineHeight;
                Opacity = settings.Opacity;
                Size = definition.Size;
                // Bold sets both the legacy text style and the TextMesh Pro style, so either kind
                // of text component renders the same weight.
                Style = definition.Bold ? FontStyle.Bold : FontStyle.Normal;
                TextMeshProFont = textMeshProFont;
                TextMeshProStyle = definition.Bold ? FontStyles.Bold : FontStyles.Normal;
                Type = settings.Type;
            }

            public Color Color { get; }
            public Font Font { get; }
            public int LineHeight { get; }
            public FontOpacity Opacity { get; }
            public int Size { get; }
            public FontStyle Style { get; }
            public TMP_FontAsset TextMeshProFont { get; }
            public FontStyles TextMeshProStyle { get; }
            public FontType Type { get; }
        }
    }
}
