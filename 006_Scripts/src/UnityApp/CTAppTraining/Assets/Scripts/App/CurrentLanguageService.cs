/*
 * Exposes the current language of a Translations object as an ILanguage. It resolves the language
 * through the key resolver on every read and re-raises the translations' change event with the
 * freshly resolved language.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    /// <inheritdoc />
    internal sealed class CurrentLanguageService : ICurrentLanguageService
    {
        private readonly ILanguageKeyResolver _resolver;
        [NotNull]
        private readonly Translations _translations;

        public CurrentLanguageService([NotNull] Translations translations, [NotNull] ILanguageKeyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // Rejects a missing translations object through the type's own boolean conversion
            // rather than a reference comparison.
            if (!translations)
            {
                throw new ArgumentNullException(nameof(translations));
            }

            _translations = translations;

            translations.CurrentLanguageChanged +=
                () => CurrentLanguageChanged?.Invoke(CurrentLanguage);
        }

        /// <inheritdoc />
        public event Action<ILanguage> CurrentLanguageChanged;

        /// <inheritdoc />
        public ILanguage CurrentLanguage => _resolver.Resolve(_translations.CurrentLanguage);
    }
}
