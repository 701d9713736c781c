/*
 * Names the four screen corners, clockwise from the top right.
 */
namespace Zallabex.ALRAREL
{
    public enum ScreenCorner
    {
        TopRight,
        BottomRight,
        BottomLeft,
        TopLeft
    }
}
