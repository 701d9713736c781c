/*
 * A font descriptor that pairs a Unity legacy font and a TextMeshPro asset with a style and size,
 * and copies them onto a Text or TMP_Text component. Fonts.GetFont fills it in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    public class Font
    {
        public FontType    _type;
        public FontColor   _fontColor;
        public UnityEngine.Font    _family;
        public TMP_FontAsset       _tmpFamily;
        public UnityEngine.FontStyle _style;
        public int         _size;
        public float       _kerning;
        
        public void ApplyFontToUnityText(Text textComponent)
        {
            if (textComponent == null)
            {
                Debug.LogError("ALRAREL - Fonts: textComponent is null!");
                return;
            }
            
            textComponent.font = this._family;
            textComponent.fontSize = this._size;
            textComponent.fontStyle = this._style;
            // Best fit is switched off so that the fixed size just set is the size that renders.
            textComponent.resizeTextForBestFit = false;
        }
        
        public void ApplyFontToUnityText(TMP_Text textComponent)
        {
            if (textComponent == null)
            {
                Debug.LogError("ALRAREL - Fonts: textComponent is null!");
                return;
            }

            textComponent.font = this._tmpFamily;
            textComponent.autoSizeTextContainer = false;
            textComponent.fontSize = this._size;
            // TMP styles are flags. Only Bold carries over, and any other Unity style, such as
            // Italic, becomes Normal.
            textComponent.fontStyle = this._style == UnityEngine.FontStyle.Bold ? FontStyles.Bold : FontStyles.Normal;
        }
    }
}
