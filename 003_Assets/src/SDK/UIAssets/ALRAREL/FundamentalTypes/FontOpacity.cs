/*
 * Names the font opacity levels that ITypography maps to font colours.
 */
namespace Zallabex.ALRAREL
{
    public enum FontOpacity
    {
        White,
        Highlight,
        Primary,
        Secondary,
        Disabled,
        DisabledWhite
    }
}
