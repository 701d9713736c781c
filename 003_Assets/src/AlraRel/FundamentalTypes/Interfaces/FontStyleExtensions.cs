using JetBrains.Annotations;

namespace Zallabex.ALRAREL
{
    public static class FontStyleExtensions
    {
        /// <summary> The line spacing of a legacy text (a factor of the font size) that gives the style's line height. </summary>
        public static float GetLineSpacing([NotNull] this IFontStyle style)
        {
            return style.LineHeight <= 0 || style.Size <= 0 ? 1f : (float) style.LineHeight / style.Size;
        }
    }
}
