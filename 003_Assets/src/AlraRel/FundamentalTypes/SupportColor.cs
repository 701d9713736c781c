/*
 * Names the six support colours that IColors resolves to colours.
 */
namespace Zallabex.ALRAREL
{
    public enum SupportColor
    {
        Support1,
        Support2,
        Support3,
        Support4,
        Support5,
        Support6
    }
}
