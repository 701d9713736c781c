/*
 * Shared fallback source that returns an empty string for every language key.
 */
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public static class NoImmediateTranslations
    {
        [NotNull]
        public static IImmediateTranslations Instance { get; } = new StaticImmediateText(string.Empty);
    }
}
