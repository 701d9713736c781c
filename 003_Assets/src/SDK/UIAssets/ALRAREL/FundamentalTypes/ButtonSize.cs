/*
 * Lists the button sizes: small, medium and large.
 */
namespace Zallabex.ALRAREL
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}
