/*
 * Wraps a text element that can be either a legacy Unity Text or a TextMeshPro text, and applies
 * this library's fonts, scheme colours, alignment, overflow and wrapping to it. SetupUI finds the
 * components; InitializeUI then re-applies every serialized setting. It uses text from the
 * components when _text is empty. SetFont(Font) is where most settings meet: it applies the font,
 * enforces any font size override and re-colours the text for the current scheme. Colours come
 * from GetFontColor unless a non-clear override colour is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ALRAREL
{
    public class ALRAREL_Text : ALRAREL_Element, I_ALRAREL_Text
    {
        [SerializeField] private FontType _type;
        [SerializeField] private FontColor _fontColor;
        [SerializeField] private bool _disabled;

        /// <summary>
        /// Only takes effect the next time SetFont(Font) runs; OverrideFontSize alone just stores
        /// the number.
        /// </summary>
        [SerializeField] [Header("Override font size (0: keep default)")]
        private int _overrideFontSize;

        [SerializeField] private string _text = "";
        [SerializeField] private TextAlignmentOptions _textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] private TextOverflowModes _overflow = TextOverflowModes.Ellipsis;
        [SerializeField] private bool _wrapping = true;

        /// <summary>
        /// Color.clear means no override, which is why an override cannot be fully transparent
        /// black.
        /// </summary>
        [SerializeField] [Header("Override font color (transparent: keep default)")]
        private Color _overrideFontColor = Color.clear;

        private Font _font;
        
        private Text _deprecatedTextComponent;
        internal TMP_Text _textComponent;
        
        private Color _color;

        /* PUBLIC BASE METHODS */
        public override void SetupUI()
        {
            _deprecatedTextComponent = GetComponent<Text>();
            _textComponent = GetComponent<TMP_Text>();
        }
        
        public void OnValidate()
        {
            InitializeUI();
        }

        /// <summary>
        /// Order matters: the text is set first, and SetFont runs last, so its colour pass works on
        /// the final component state.
        /// </summary>
        public override void InitializeUI()
        {
            // If text was entered in the old text component but not the new,
            // we'll assume we should use that old text automatically (backwards compatability)
            if (_text == "")
            {
                // Example: _text is empty and the legacy Text shows "Start", so _text becomes
                // "Start" and is written back unchanged. The legacy component is checked before
                // TMP.
                if (_deprecatedTextComponent != null && _deprecatedTextComponent.text != "")
                {
                    _text = _deprecatedTextComponent.text;
                }
                else if (_textComponent != null && _textComponent.text != "")
                {
                    _text = _textComponent.text;
                }
            }
            SetText(_text);
            SetAlignment(_textAlignment, true);
            SetOverflow(_overflow);
            SetWrapping(_wrapping);
            // Forced, because _type and _fontColor already equal the stored values, and without
            // forcing the early return would skip applying the font.
            SetFont(_type, _fontColor, true);

            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        public override void SetFonts()
        {
            SetFont(_type, _fontColor);
        }

        public override void SetColors(SchemeType scheme)
        {
            var color = GetFontColor(_fontColor, scheme);
            if (_overrideFontColor != Color.clear)
            {
                color = _overrideFontColor;               
            }
            SetColor(color);
        }

        /* PUBLIC METHODS */
        public void SetText(string text)
        {
            Ensure.ArgumentNotNull(text, nameof(text));
            _text = text;
            
            // Writes to the legacy Text when one exists, otherwise to TMP, where the text size is
            // refreshed too.
            if (_deprecatedTextComponent != null)
            {
                _deprecatedTextComponent.text = text;
            }
            else if (_textComponent != null)
            {
                _textComponent.text = text;
                UpdateTextSize();
            }
        }
        
        public void SetOverflow(TextOverflowModes overflow)
        {
            _overflow = overflow;
            if (_textComponent != null)
            {
                _textComponent.overflowMode = _overflow;
            }
        }
        
        public void SetWrapping(bool wrapping)
        {
            _wrapping = wrapping;
            if (_textComponent != null)
            {
                _textComponent.enableWordWrapping = _wrapping;
            }
        }
        
        public void UpdateTextSize()
        {
            if (_textComponent != null)
            {
                // Rebuilds the TMP mesh so the new text is measured. Toggling active off and on
                // then makes Unity redo the layout.
                _textComponent.ForceMeshUpdate();

                // This forces the layout to update hopefully refreshing the text layout
                SetActive(false);
                SetActive(true);
            }
        }
        
        public void SetFont(FontType fontType, FontColor fontColor, bool forceChange = false)
        {
            // Does nothing unless the type or colour changes, or forceChange is true.
            if (_type == fontType && _fontColor == fontColor && forceChange == false)
            {
                return;
            }

            _type = fontType;
            _fontColor = fontColor;

            _font = Fonts.GetFont(_type, _fontColor);
            SetFont(_font);
        }

        public void SetAlignment(TextAlignmentOptions textAlignment, bool forceChange = false)
        {
            if (_textAlignment == textAlignment && forceChange == false)
            {
                return;
            }

            _textAlignment = textAlignment;
            
            if (_textComponent != null)
            {
                _textComponent.alignment = textAlignment;
                UpdateTextSize();
            }
        }

        public void OverrideFontSize(int fontSize)
        {
            // Stored only; call SetFont or SetFonts for it to reach the component.
            _overrideFontSize = fontSize;
        }

        public void OverrideFontColor(Color color)
        {
            _overrideFontColor = color;
            SetColor(_overrideFontColor);
        }

        public string GetText()
        {
            return _text;
        }

        /// <summary>
        /// Copies the type and colour from the font so later SetFont(type, color) calls compare
        /// against what is really shown.
        /// </summary>
        public void SetFont(Font font)
        {
            Ensure.ArgumentNotNull(font, nameof(font));
            _type = font._type;
            _fontColor = font._fontColor;
            _font = font;

            if (_deprecatedTextComponent != null)
            {
                font.ApplyFontToUnityText(_deprecatedTextComponent);
            }
            else if (_textComponent != null)
            {
                font.ApplyFontToUnityText(_textComponent);
            }

            // Apply override font size correctly... so it doesnt get changed afterwards
            if (_overrideFontSize > 0 && _textComponent != null)
            {
                _textComponent.fontSize = _overrideFontSize;
            }

            // Falls back to the dark scheme when no ALRAREL instance exists, for example in the
            // editor before setup.
            var scheme = SchemeType.DARK;
            if (ALRAREL._instance != null)
            {
                scheme = ALRAREL._instance.GetScheme();
            }
            SetColors(scheme);
        }

        /* INTERNAL METHODS */
        private void SetColor(Color color)
        {
            _color = color;

            // Prefers TMP here, unlike SetText and SetFont, which prefer the legacy Text when both
            // are present.
            if (_textComponent != null)
            {
                _textComponent.color = color;
            }
            else if (_deprecatedTextComponent != null)
            {
                _deprecatedTextComponent.color = color;
            }
        }

        /// <summary>
        /// Maps a font colour role and scheme to an RGB and alpha. Most roles pick the same opacity
        /// in both schemes; only DISABLED_WHITE differs, using Opacity3 for light and Opacity5 for
        /// dark.
        /// </summary>
        public static Color GetFontColor(FontColor fontColor, SchemeType scheme)
        {
            var color = Colors.White;
            switch (fontColor)
            {
                case FontColor.WHITE:
                    color = scheme == SchemeType.LIGHT ? Colors.UI7_Light : Colors.UI1_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity1 : Colors.Opacity1;
                    break;
                case FontColor.HIGHLIGHT:
                    color = scheme == SchemeType.LIGHT ? Colors.UI2_Light : Colors.UI2_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity2 : Colors.Opacity2;
                    break;
                case FontColor.PRIMARY:
                    color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity2 : Colors.Opacity2;
                    break;
                case FontColor.SECONDARY:
                    color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity3 : Colors.Opacity3;
                    break;
                case FontColor.DISABLED:
                    color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity5 : Colors.Opacity5;
                    break;
                case FontColor.DISABLED_WHITE:
                    color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                    color.a = scheme == SchemeType.LIGHT ? Colors.Opacity3 : Colors.Opacity5;
                    break;
                default:
                    // Every enum value not listed above throws, so any new FontColor member needs
                    // its own case here.
                    throw new System.ArgumentOutOfRangeException(string.Format("FontColor '{0}' unknown!", fontColor));
            }

            return color;
        }

        internal Color GetColor()
        {
            return _color;
        }

        public void SetFontColor(FontColor fontColor)
        {
            _fontColor = fontColor;
            // Reads the scheme straight from ALRAREL._instance. Unlike SetColors, this bypasses
            // _overrideFontColor.
            var c = GetFontColor(_fontColor, ALRAREL._instance._scheme);
            SetColor(c);
        }
        
        public FontColor GetFontColor()
        {
            return _fontColor;
        }

    }
}
