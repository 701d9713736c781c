/*
 * Names the three button types: primary, secondary and tertiary.
 */
namespace Zallabex.ALRAREL
{
    public enum ButtonType
    {
        Primary,
        Secondary,
        Tertiary
    }
}
