/*
 * Lists the available themes, light and dark.
 */
namespace Zallabex.ALRAREL
{
    public enum Theme
    {
        Light,
        Dark
    }
}
