/*
 * Linear search over translation entries: returns the text of the first entry whose key matches,
 * leaving key comparison to each entry, or null when none matches.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public static class ExtensionsForIImmediateTranslationEntry
    {
        [CanBeNull]
        public static string FindTranslation(
            [NotNull] this IEnumerable<IImmediateTranslationEntry> entries,
            [NotNull] string languageKey)
        {
            foreach (var entry in entries)
            {
                if (entry.MatchesKey(languageKey))
                    return entry.Text;
            }

            return null;
        }
    }
}
