/*
 * Translation source built in code: Add appends language and text pairs, and GetText returns the
 * text of the first pair whose language matches, ignoring case. On a miss it returns the key's
 * name in angle brackets instead of null, so missing text shows up visibly.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public sealed class ImmediateTranslations : IImmediateTranslations
    {
        [NotNull]
        private readonly string _key;

        private readonly List<IImmediateTranslationEntry> _entries = new List<IImmediateTranslationEntry>();

        //========================================================================

        public ImmediateTranslations(TranslationKey key)
        {
            // Example: a key named Title gives the fallback '<Title>'.
            _key = $"<{key.Name}>";
        }

        //========================================================================

        public void Add([NotNull] string languageKey, [NotNull] string text)
        {
            // Duplicate languages are kept; the pair added first wins on lookup.
            _entries.Add(new Entry(languageKey, text));
        }

        [NotNull]
        public string GetText(string languageKey)
        {
            return _entries.FindTranslation(languageKey) ?? _key;
        }

        //------------------------------------------------------------------------

        private sealed class Entry : IImmediateTranslationEntry
        {
            public string Text { get; }

            private readonly string _key;

            //------------------------------------------------------------------------

            internal Entry([NotNull] string languageKey, [NotNull] string text)
            {
                _key = languageKey;
                Text = text;
            }

            //========================================================================

            public bool MatchesKey(string languageKey)
            {
                // Ordinal and case-insensitive, so 'de' and 'DE' name the same language.
                return string.Equals(languageKey, _key, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
