/*
 * Chooses a text from entries stored on the component, or from a source passed to
 * ResetTranslations, using the current language of a Translations asset and falling back to its
 * default language. The component listens to that asset's CurrentLanguageChanged event and only
 * invalidates on it, so the lookup and the UpdateText call happen on the next Update. After
 * ResetTranslations, rewiring keeps the custom source instead of re-wrapping the stored entries.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    public abstract class ImmediateLocalizedTextBase : InvalidableBase
    {
        [Required]
        [SerializeField]
        [Tooltip("Collection of predefined translation entries.")]
        private ImmediateTranslationEntry[] _translationEntries = Array.Empty<ImmediateTranslationEntry>();

        [Required]
        [SerializeField]
        [Tooltip("Reference to translations that define currently used language.")]
        private Translations _translations;

        /// <summary>
        /// Returns an empty string for any language until the first rewire wraps the stored
        /// entries.
        /// </summary>
        private IImmediateTranslations _currentEntry = NoImmediateTranslations.Instance;
        private Translations _currentTranslations;
        /// <summary>
        /// Only ever set to true, so once custom translations are given, later rewires keep them.
        /// </summary>
        private bool _useCustomTranslations;

        //========================================================================

        protected abstract void UpdateText([CanBeNull] string text);

        //------------------------------------------------------------------------

        [CanBeNull]
        public string GetTranslatedText()
        {
            if (_currentTranslations == null)
                return null;

            // Example: current language FR with no FR entry and default EN with one gives the EN
            // text; if both miss, null. A source that returns a placeholder on a miss ends the
            // search at the current language.
            return FindEntry(_currentTranslations.CurrentLanguage) ??
                   FindEntry(_currentTranslations.DefaultLanguage);
        }

        public void ResetTranslations([NotNull] IImmediateTranslations translations)
        {
            _useCustomTranslations = true;
            _currentEntry = translations;
            Invalidate();
        }

        //------------------------------------------------------------------------

        protected override void OnAwake()
        {
            // Awake's rewire has already subscribed; ChangeTranslations unsubscribes first, so the
            // handler is not added twice.
            ChangeTranslations(_translations);
        }

        protected override void OnBeforeDestroy()
        {
            base.OnBeforeDestroy();

            if (_currentTranslations != null)
                _currentTranslations.CurrentLanguageChanged -= TrackLanguage;
        }

        protected override void OnRevalidate()
        {
            foreach (var entry in _translationEntries)
                entry.Validate();

            UpdateText(GetTranslatedText());
        }

        protected override void OnRewire()
        {
            // Wrapped again on each rewire so the wrapper sees the array currently held in the
            // field.
            if (!_useCustomTranslations)
                _currentEntry = new ImmediateWrapper(_translationEntries);

            ChangeTranslations(_translations);
        }

        //------------------------------------------------------------------------

        private void ChangeTranslations([CanBeNull] Translations translations)
        {
            // Unsubscribing before the switch leaves each asset with at most one handler from this
            // component.
            if (_currentTranslations != null)
                _currentTranslations.CurrentLanguageChanged -= TrackLanguage;

            _currentTranslations = translations;

            if (_currentTranslations != null)
                _currentTranslations.CurrentLanguageChanged += TrackLanguage;

            Invalidate();
        }

        [CanBeNull]
        private string FindEntry([CanBeNull] string language)
        {
            // A null language, such as an unset default, yields null so the ?? in
            // GetTranslatedText moves on.
            return language == null ? null : _currentEntry.GetText(language);
        }

        private void Reset()
        {
            // Runs when the component is added or reset in the editor, taking whatever single
            // Translations asset the lookup returns, possibly null.
            _translations = AssetTools.GetSingleAsset<Translations>();
        }

        private void TrackLanguage()
        {
            Invalidate();
        }

        //========================================================================

        [Serializable]
        private sealed class ImmediateTranslationEntry : IImmediateTranslationEntry
        {
            public string Text => _text;

            internal bool HasValue => !string.IsNullOrEmpty(_text);

            [Required]
            [SerializeField]
            [Tooltip("Language key of this translation.")]
            private string _languageKey = "en";

            [Multiline]
            [SerializeField]
            [Tooltip("Translated text.")]
            private string _text;

            //========================================================================

            public bool MatchesKey(string languageKey)
            {
                // Ordinal and case-insensitive, so the default 'en' matches 'EN' even before
                // Validate upper-cases it.
                return string.Equals(languageKey, _languageKey, StringComparison.OrdinalIgnoreCase);
            }

            internal void Validate()
            {
                _languageKey = _languageKey?.ToUpperInvariant();
            }
        }

        private sealed class ImmediateWrapper : IImmediateTranslations
        {
            private IReadOnlyCollection<IImmediateTranslationEntry> _entries;

            //------------------------------------------------------------------------

            internal ImmediateWrapper([NotNull] IReadOnlyCollection<IImmediateTranslationEntry> entries)
            {
                // Null is rejected at construction so GetText can search without a check.
                _entries = entries ?? throw new ArgumentNullException(nameof(entries));
            }

            //========================================================================

            public string GetText(string languageKey)
            {
                return _entries.FindTranslation(languageKey);
            }
        }
    }
}
