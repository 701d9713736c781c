/*
 * Turns plain string keys into localized text by wrapping each key in a TranslationKey and passing
 * it to the injected ITranslations. A null translations source is rejected at construction.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Common.Localization;
    using JetBrains.Annotations;

    internal sealed class TranslationService : ITranslationService
    {
        [NotNull]
        private readonly ITranslations _translations;

        internal TranslationService([NotNull] ITranslations translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        [NotNull]
        public string GetTranslatedText(string key)
        {
            return _translations.GetText(new TranslationKey(key));
        }
    }
}
