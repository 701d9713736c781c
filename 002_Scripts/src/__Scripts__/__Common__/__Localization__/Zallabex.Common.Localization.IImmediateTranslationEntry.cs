/*
 * Describes one language's text for a lookup by language key, matched through MatchesKey.
 */
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface IImmediateTranslationEntry
    {
        [CanBeNull]
        string Text { get; }

        bool MatchesKey([NotNull] string languageKey);
    }
}
