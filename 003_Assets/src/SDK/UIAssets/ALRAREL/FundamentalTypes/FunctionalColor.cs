/*
 * Names the three functional colours: red, yellow and green.
 */
namespace Zallabex.ALRAREL
{
    public enum FunctionalColor
    {
        FunctionalRed,
        FunctionalYellow,
        FunctionalGreen
    }
}
