/*
 * Holds the languages of a translations asset and the selected language, and answers text lookups
 * with a fallback to the default language. On enable it drops null serialized languages, makes
 * this asset each language's key provider, and installs them through ResetTranslations, which
 * moves the TranslationChanged subscriptions to the new set. A single changed translation or a
 * replaced set of languages raises TranslationsChanged, and a new selection raises
 * CurrentLanguageChanged. The selected and default keys are upper-cased, and languages are found
 * by key without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    /// <summary>
    /// The languages in use and the one selected; a text missing in the selected language comes from the default one.
    /// </summary>
    [CreateAssetMenu(menuName = "TrainingApp/Localization/Translations")]
    public sealed class Translations : ScriptableObject, ITranslations, ITranslationKeyProvider
    {
        [Required]
        [SerializeField]
        private string _defaultLanguage = "EN";

        [Required]
        [SerializeField]
        private Language[] _languages = new Language[0];

        [NotNull, ItemNotNull]
        private ILanguage[] _current = new ILanguage[0];

        [CanBeNull]
        private string _currentLanguage;

        //========================================================================

        public event Action CurrentLanguageChanged;

        public event Action TranslationsChanged;

        public event Action<TranslationKey> KeyChanged;

        //========================================================================

        [NotNull]
        public string CurrentLanguage => _currentLanguage ?? DefaultLanguage;

        [NotNull]
        public string DefaultLanguage => _defaultLanguage.ToUpperInvariant();

        public IEnumerable<ILanguage> Languages => _current;

        //========================================================================

        [NotNull]
        public IEnumerable<string> EnumerateLanguageKeys() => _current.Select(language => language.Key);

        /// <summary>
        /// Merges the keys of all languages; Distinct uses TranslationKey equality, so names that
        /// differ only in case count once.
        /// </summary>
        public IEnumerable<TranslationKey> GetKeys() => _current.SelectMany(l => l.Entries).Select(t => t.Key).Distinct();

        /// <summary>
        /// Asks the current language first. A missing language or a null text falls back to the
        /// default language, and the result is null when both lack the text.
        /// </summary>
        public string GetText(TranslationKey key) =>
            FindLanguage(CurrentLanguage)?.GetText(key) ?? FindLanguage(DefaultLanguage)?.GetText(key);

        [CanBeNull]
        public string GetText([NotNull] IImmediateTranslations translations) =>
            translations.GetText(CurrentLanguage) ?? translations.GetText(DefaultLanguage);

        [NotNull]
        public IImmediateTranslations GetTranslations(TranslationKey key)
        {
            var translations = new ImmediateTranslations(key);

            // Collects the text of each language that has one, stored under that language's key;
            // languages without the text are left out.
            foreach (var language in _current)
            {
                var text = language.GetText(key);
                if (text != null)
                    translations.Add(language.Key, text);
            }

            return translations;
        }

        public void ResetTranslations(IEnumerable<ILanguage> languages)
        {
            // Unsubscribes from the old languages before replacing them, or they would keep
            // raising TranslationsChanged on this asset.
            foreach (var language in _current)
                language.TranslationChanged -= TrackTranslation;

            // Takes a snapshot, so later changes to the caller's collection do not alter the
            // installed languages.
            _current = languages.ToArray();

            foreach (var language in _current)
                language.TranslationChanged += TrackTranslation;

            TranslationsChanged?.Invoke();
        }

        public void SelectLanguage([NotNull] string languageKey)
        {
            var key = languageKey.ToUpperInvariant();
            // Compares upper-cased keys: with the default "EN" and nothing selected,
            // SelectLanguage("en") matches and raises no event.
            if (key == CurrentLanguage)
                return;

            _currentLanguage = key;
            CurrentLanguageChanged?.Invoke();
        }

        public bool TryGetKeyName(TranslationKey key, out string keyName)
        {
            // The name comes from the argument, not from the stored key, and a null name yields
            // false even when such a key exists.
            keyName = GetKeys().Contains(key) ? key.Name : null;
            return keyName != null;
        }

        //------------------------------------------------------------------------

        [CanBeNull]
        private ILanguage FindLanguage([NotNull] string languageKey) =>
            _current.FirstOrDefault(l => string.Equals(l.Key, languageKey, StringComparison.OrdinalIgnoreCase));

        private void OnEnable()
        {
            var languages = _languages.Where(language => language != null).ToArray();

            foreach (var language in languages)
                language.SetKeyProvider(this);

            ResetTranslations(languages);
        }

        private void TrackTranslation(TranslationKey key)
        {
            TranslationsChanged?.Invoke();
        }
    }
}
