/*
 * Lists the divider sizes, from small up to extra large.
 */
namespace Zallabex.ALRAREL
{
    internal enum DividerSize
    {
        Small,
        Medium,
        Large,
        ExtraLarge
    }
}
