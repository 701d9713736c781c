/*
 * Maps language keys to texts for one translated item and answers GetText by language key. Keys on
 * both sides are uppercased with the invariant culture, so "en-us" and "EN-US" match.
 */
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// A rudimentary translations view that supports inlining translations.
    /// </summary>
    internal sealed class Translation : IImmediateTranslations
    {
        private readonly IDictionary<string, string> _entries;

        internal Translation([NotNull] IEnumerable<ITranslationEntry> entries)
        {
            // Two entries whose language keys differ only in case make ToDictionary throw, and a
            // null language key raises IncompleteDataException naming the language.
            _entries = entries.ToDictionary(
                e => GetLanguageKey(e.Language),
                e => e.Text);
        }

        /// <summary>
        /// Returns null when no text exists for that language.
        /// </summary>
        public string GetText(string languageKey) =>
            _entries.TryGetValue(Normalize(languageKey), out var text) ? text : null;

        [NotNull]
        private static string GetLanguageKey([NotNull] LanguageData language) =>
            Normalize(language.Key ?? throw new IncompleteDataException(language.Name, "Key"));

        [NotNull]
        private static string Normalize([NotNull] string key) => key.ToUpperInvariant();
    }
}
