/*
 * Declares the SchemeType enumeration, with the values LIGHT and DARK.
 */
namespace ALRAREL
{
    public enum SchemeType
    {
        LIGHT,
        DARK
    }
}
