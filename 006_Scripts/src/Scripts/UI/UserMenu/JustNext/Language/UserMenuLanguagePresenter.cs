/*
 * Fills a language menu from the language provider and keeps it rebuilt whenever the provider
 * reports a new set. Each item selects its language by key through the selection service. The item
 * whose language is the current one is marked selected.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserMenuLanguagePresenter
    {
        private readonly IUserMenuLanguageView    _view;
        private readonly ILanguageSelectionService _languageSelection;
        [NotNull]
        private readonly ICurrentLanguageService   _currentLanguageService;

        public UserMenuLanguagePresenter([NotNull] IUserMenuLanguageView view
                                       , [NotNull] ILanguageProviderService languageProvider
                                       , [NotNull] ILanguageSelectionService languageSelection
                                       , [NotNull] ICurrentLanguageService currentLanguageService)
        {
            _view                   = view               ?? throw new ArgumentNullException( nameof(view) );
            _languageSelection      = languageSelection   ?? throw new ArgumentNullException( nameof(languageSelection) );
            _currentLanguageService = currentLanguageService ?? throw new ArgumentNullException( nameof(currentLanguageService) );

            // Hooked before the initial fill, so a change raised afterwards rebuilds the menu.
            languageProvider.LanguagesChanged += HandleLanguagesChange;

            HandleLanguagesChange( languageProvider.GetLanguages() );
        }

        private void HandleLanguagesChange([NotNull, ItemNotNull] IEnumerable<ILanguage> languages)
        {
            // Clearing first means each rebuild replaces the whole list instead of appending
            // duplicates.
            _view.Clear();

            foreach( var language in languages )
            {
                CreateLanguageItem( language );
            }
        }

        private void CreateLanguageItem([NotNull] ILanguage language)
        {
            // The callback captures this loop's language, so each item selects its own key.
            var item = _view.AddItem( new StaticImmediateText( language.Name ), () => _languageSelection.SelectLanguage( language.Key ) );

            // The comparison goes through an interface type, so == checks reference identity. Only
            // the same language object counts as current.
            if (_currentLanguageService.CurrentLanguage == language)
            {
                item.Select();
            }
        }
    }
}
