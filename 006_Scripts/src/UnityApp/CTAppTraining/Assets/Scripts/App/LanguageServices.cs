/*
 * Three thin services over the shared Translations object. One lists its languages and relays its
 * change event, one selects a language by key, and one finds a language by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    /// <inheritdoc />
    internal sealed class LanguageProviderService : ILanguageProviderService
    {
        [NotNull]
        private readonly Translations _translations;

        public LanguageProviderService([NotNull] Translations translations)
        {
            // The check uses Translations' conversion to bool rather than a comparison with null.
            _translations = translations ? translations : throw new ArgumentNullException(nameof(translations));
            // Each change of the translations sends listeners the language list read afresh.
            translations.TranslationsChanged += () => LanguagesChanged?.Invoke(GetLanguages());
        }

        /// <inheritdoc />
        public event Action<IEnumerable<ILanguage>> LanguagesChanged;

        /// <inheritdoc />
        public IEnumerable<ILanguage> GetLanguages() => _translations.Languages;
    }

    /// <inheritdoc />
    internal sealed class LanguageSelectionService : ILanguageSelectionService
    {
        [NotNull]
        private readonly Translations _translations;

        public LanguageSelectionService([NotNull] Translations translations)
        {
            _translations = translations ? translations : throw new ArgumentNullException(nameof(translations));
        }

        /// <inheritdoc />
        public void SelectLanguage(string languageKey) => _translations.SelectLanguage(languageKey);
    }

    /// <inheritdoc />
    internal sealed class LanguageKeyResolver : ILanguageKeyResolver
    {
        /// <summary>
        /// Resolve reads the languages from here on every call and matches keys ignoring case, e.g.
        /// "EN" finds "en". When no key matches, it returns null.
        /// </summary>
        [NotNull]
        private readonly Translations _translations;

        public LanguageKeyResolver([NotNull] Translations translations)
        {
            _translations = translations ? translations : throw new ArgumentNullException(nameof(translations));
        }

        /// <inheritdoc />
        public ILanguage Resolve(string languageKey) =>
            _translations.Languages.FirstOrDefault(l => string.Equals(l.Key, languageKey, StringComparison.OrdinalIgnoreCase));
    }
}
