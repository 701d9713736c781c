/*
 * Declares a text element contract on top of the shared element interface, covering content, font,
 * color, alignment, overflow and direct overrides.
 */
using TMPro;
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_Text : I_ALRAREL_Element
    {
        void SetText(string text);
        void SetFont(Font font);
        /// <summary>
        /// This overload takes a FontType and FontColor pair plus a forceChange flag that defaults
        /// to false. The one above takes a Unity Font asset instead.
        /// </summary>
        void SetFont(FontType fontType, FontColor fontColor, bool forceChange = false);
        void SetFontColor(FontColor color);
        FontColor GetFontColor();
        void SetAlignment(TextAlignmentOptions textAlignment, bool forceChange = false);
        void SetOverflow(TextOverflowModes overflow);
        /// <summary>
        /// These overrides take a raw int size and a Unity Color rather than the FontType and
        /// FontColor values.
        /// </summary>
        void OverrideFontSize(int fontSize);
        void OverrideFontColor(Color color);
        string GetText();
    }
}
