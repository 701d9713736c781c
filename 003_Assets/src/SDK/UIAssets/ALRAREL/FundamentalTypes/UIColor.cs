/*
 * Names the UI colours UI0 to UI7, plus black and white.
 */
namespace Zallabex.ALRAREL
{
    public enum UIColor
    {
        UI0,
        UI1,
        UI2,
        UI3,
        UI4,
        UI5,
        UI6,
        UI7,
        Black,
        White
    }
}
