/*
 * Lists the two spinner sizes, large and small.
 */
namespace Zallabex.ALRAREL
{
    internal enum SpinnerSize
    {
        Large,
        Small
    }
}
