/*
 * Pairs a font type with a font opacity, which Fundamentals uses to look up size and colour.
 */
namespace Zallabex.ALRAREL
{
    public readonly struct FontSettings
    {
        public FontSettings(FontType type, FontOpacity opacity)
        {
            Type = type;
            Opacity = opacity;
        }

        public FontOpacity Opacity { get; }

        public FontType Type { get; }
    }
}
