/*
 * Lets any value call Ensure.ArgumentNotNull as an extension method.
 */
namespace ALRAREL
{
    internal static class EnsureExtensions
    {
        internal static void ArgumentNotNull(this object argument, string argumentName) => Ensure.ArgumentNotNull(argument, argumentName);
    }
}
