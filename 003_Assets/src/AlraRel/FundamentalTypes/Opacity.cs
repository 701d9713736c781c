/*
 * Lists the opacity levels; Opacity0 is declared last, so its underlying value is 7.
 */
namespace Zallabex.ALRAREL
{
    public enum Opacity
    {
        Opacity1,
        Opacity2,
        Opacity3,
        Opacity4,
        Opacity5,
        Opacity6,
        Opacity7,
        Opacity0
    }
}
