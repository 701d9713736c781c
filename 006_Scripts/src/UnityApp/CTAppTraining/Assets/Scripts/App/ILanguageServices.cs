using System;
using System.Collections.Generic;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Provides the languages the application's texts are available in.
    /// </summary>
    internal interface ILanguageProviderService
    {
        event Action<IEnumerable<ILanguage>> LanguagesChanged;

        [NotNull, ItemNotNull]
        IEnumerable<ILanguage> GetLanguages();
    }

    /// <summary>
    /// Selects the language the application's texts are shown in.
    /// </summary>
    internal interface ILanguageSelectionService
    {
        void SelectLanguage([NotNull] string languageKey);
    }

    /// <summary>
    /// Resolves a language by its key.
    /// </summary>
    internal interface ILanguageKeyResolver
    {
        [CanBeNull]
        ILanguage Resolve([NotNull] string languageKey);
    }

    /// <summary>
    /// Provides the language the application's texts are currently shown in.
    /// </summary>
    internal interface ICurrentLanguageService
    {
        event Action<ILanguage> CurrentLanguageChanged;

        [CanBeNull]
        ILanguage CurrentLanguage { get; }
    }
}
