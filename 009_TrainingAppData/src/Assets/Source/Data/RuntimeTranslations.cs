/*
 * Rebuilds the app's translations from flat remote entries each time the user session changes. On
 * a change it drops the previous load, reads every entry from the repository, groups entries by
 * key into TranslationData, and hands ITranslations a new language set built by the nested
 * Languages class on the main thread. If grouping yields nothing, the languages that ITranslations
 * held at construction are restored instead. The constructor runs the handler for the current
 * session, so loading starts at once, and Dispose ends the current load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class RuntimeTranslations : IDisposable
    {
        /// <summary>
        /// We keeping the set of languages generated per fixture file as a defaults, in case the
        /// reading of runtime translations fails. We then fall back to the defaults so that we
        /// avoid breaking the app.
        /// </summary>
        [ItemNotNull, NotNull] private readonly ILanguage[] _fallbackLanguages;

        /// <summary>
        /// Source of flat entries, each carrying a key, a value and a language key and name; it is
        /// read in full on every session change.
        /// </summary>
        [NotNull] private readonly IRepository<TranslationEntryRemoteData> _repository;

        /// <summary>
        /// Receives every rebuilt language set through ResetTranslations, and its languages at
        /// construction become the fallback.
        /// </summary>
        [NotNull] private readonly ITranslations _translations;

        /// <summary>
        /// Load started by the latest session change; it is replaced on each change, so only one
        /// load can reset translations at a time.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        public RuntimeTranslations(
            [NotNull] ITranslations translations,
            [NotNull] IRepository<TranslationEntryRemoteData> repository,
            [NotNull] ISessionProvider sessionProvider
        )
        {
            // Checked on its own because it is used only in this constructor and is not stored.
            if (sessionProvider == null)
                throw new ArgumentNullException("sessionProvider");
            _translations = translations ?? throw new ArgumentNullException("translations");
            _repository = repository ?? throw new ArgumentNullException("repository");

            // Copied into an array before the first load, so later resets do not change the
            // fallback set.
            _fallbackLanguages = _translations.Languages.ToArray();

            // Subscribing and then calling the handler directly loads the current session now and
            // reloads on every later change.
            sessionProvider.SessionChanged += HandleSessionChange;
            HandleSessionChange(sessionProvider.CurrentSession);
        }

        public void Dispose() => _subscription?.Dispose();

        [ItemNotNull, NotNull]
        private static IEnumerable<ILanguage> GenerateLanguagesFrom(
            [ItemNotNull, NotNull] ICollection<TranslationData> translations
        ) => new Languages().FillWith(translations);

        private void HandleSessionChange(IUserSession session)
        {
            // Disposing first cancels a load still running for the previous session, so it cannot
            // reset translations after this one does.
            _subscription?.Dispose();

            var translationEntryDataSource = _repository.GetAll().ToArray();

            // ToArray gathers every entry the repository emits into one array when it completes,
            // so grouping sees all entries together; SelectMany flattens the grouped collection
            // and the second ToArray regathers it. An empty repository still produces one empty
            // array, which selects the fallback.
            _subscription = translationEntryDataSource
                .SelectMany(ConvertToTranslationData)
                .ToArray()
                .ObserveOnMainThread()
                .Subscribe(HandleUpdatedTranslations);
        }

        /// <summary>
        /// Groups entries by key: for entries (k1, en), (k1, de) and (k2, en) it returns two items,
        /// k1 with two entries in input order and k2 with one. A null key throws.
        /// </summary>
        private ICollection<TranslationData> ConvertToTranslationData(
            TranslationEntryRemoteData[] translationEntryRemoteData)
        {
            var translationsMap = new Dictionary<string, TranslationData>();
            foreach (var dataObject in translationEntryRemoteData)
            {
                if (dataObject.Key == null)
                {
                    throw new ArgumentNullException(nameof(dataObject.Key));
                }

                if (translationsMap.TryGetValue(dataObject.Key, out var translationData))
                {
                    if (translationData.TranslationEntries is {} dataEntries)
                    {
                        // The array is copied into a list and back, so each extra entry for a key
                        // copies the entries already stored.
                        var updatedEntries = dataEntries.ToList();
                        updatedEntries.Add(CreateNewTranslationEntry(dataObject));
                        translationData.TranslationEntries = updatedEntries.ToArray();
                    }
                }
                else
                {
                    translationsMap.Add(dataObject.Key, new TranslationData
                    {
                        Key = dataObject.Key,
                        TranslationEntries = new[] { CreateNewTranslationEntry(dataObject) }
                    });
                }
            }

            return translationsMap.Values;
        }

        /// <summary>
        /// Copies value and language fields as they are, nulls included; Languages filters
        /// incomplete entries later.
        /// </summary>
        private static TranslationEntryData CreateNewTranslationEntry(
            TranslationEntryRemoteData entryRemoteData) =>
            new()
            {
                Value = entryRemoteData.Value,
                Language = new LanguageData
                {
                    Key = entryRemoteData.LanguageKey,
                    Name = entryRemoteData.LanguageName
                }
            };

        /// <summary>
        /// Runs on the main thread because of ObserveOnMainThread in the load chain.
        /// </summary>
        private void HandleUpdatedTranslations(TranslationData[] translations) =>
            _translations.ResetTranslations(GetLanguagesFrom(translations));

        [ItemNotNull, NotNull]
        private IEnumerable<ILanguage> GetLanguagesFrom(
            [ItemNotNull, NotNull] ICollection<TranslationData> translations
        )
        {
            // An empty result restores the languages captured at construction rather than clearing
            // all texts.
            return translations.Any() ? GenerateLanguagesFrom(translations) : _fallbackLanguages;
        }

        /// <summary>
        /// Single-use builder that pivots key-first data into one Language per language key, each
        /// holding that language's key-to-text map; a fresh instance is made for each rebuild
        /// because the dictionary keeps its contents.
        /// </summary>
        private sealed class Languages
        {
            private readonly Dictionary<string, Language> _entries = new Dictionary<string, Language>();

            [ItemNotNull, NotNull]
            internal IEnumerable<ILanguage> FillWith(
                [ItemNotNull, NotNull] IEnumerable<TranslationData> translations
            )
            {
                foreach (var translation in translations)
                    Insert(translation);

                return _entries.Values;
            }

            private static void InsertTranslation(
                [NotNull] string key, [NotNull] string value, [CanBeNull] Language language) =>
                language?.AddEntry(key, value);

            private void Insert([NotNull] TranslationData translation) =>
                Insert(translation.Key, translation.TranslationEntries);

            /// <summary>
            /// A translation with a null key or null entry array is skipped rather than throwing.
            /// </summary>
            private void Insert([CanBeNull] string key, [CanBeNull, ItemNotNull] TranslationEntryData[] entries)
            {
                var hasKey = key != null;
                var hasEntries = entries != null;
                if (hasKey && hasEntries)
                    InsertTranslation(key, entries);
            }

            private void InsertTranslation(
                [NotNull] string key, [ItemNotNull, NotNull] TranslationEntryData[] entries)
            {
                // Entries with null text are skipped here; an entry whose language lacks a key or
                // name gets a null Language and is dropped by the null-conditional call.
                foreach (var entry in entries)
                {
                    if (entry.Value != null)
                        InsertTranslation(key, entry.Value, GetLanguage(entry.Language));
                }
            }

            [NotNull]
            private Language CreateLanguage([NotNull] string key, [NotNull] string name) =>
                _entries[key] = new Language(key, name);

            [CanBeNull]
            private Language GetLanguage([CanBeNull] LanguageData language)
            {
                if (language == null)
                {
                    return null;
                }

                return GetLanguage(language.Key, language.Name);
            }

            [CanBeNull]
            private Language GetLanguage([CanBeNull] string key, [CanBeNull] string name)
            {
                var hasKey = key != null;
                var hasName = name != null;
                if (!hasKey || !hasName)
                    return null;

                return GetOrCreateLanguage(key, name);
            }

            /// <summary>
            /// The first name seen for a language key wins: a later entry with the same key but
            /// another name joins that language, and its name is ignored.
            /// </summary>
            [NotNull]
            private Language GetOrCreateLanguage([NotNull] string key, [NotNull] string name) =>
                _entries.TryGetValue(key, out var entry) ? entry : CreateLanguage(key, name);

            /// <summary>
            /// Stores texts by TranslationKey; adding a key that already exists replaces its text,
            /// so the last duplicate wins.
            /// </summary>
            private sealed class Language : ILanguage
            {
                [NotNull]
                private readonly Dictionary<TranslationKey, Translation> _entries =
                    new Dictionary<TranslationKey, Translation>();

                public Language([NotNull] string key, [NotNull] string name)
                {
                    Key = key ?? throw new ArgumentNullException("key");
                    Name = name ?? throw new ArgumentNullException("name");
                }

                /*
                 * These are immutable and the ITranslations view will only inspect the contents
                 * available at the time of translation reset.
                 */

                public event Action<TranslationKey> TranslationChanged
                {
                    // Handlers are accepted and dropped because contents never change after
                    // building.
                    add { }
                    remove { }
                }

                public IEnumerable<ITranslation> Entries => _entries.Values;

                public string Key { get; }
                public string Name { get; }

                /// <summary>
                /// Returns null for keys this language has no text for.
                /// </summary>
                public string GetText(TranslationKey key) =>
                    _entries.TryGetValue(key, out var translation) ? translation.Text : null;

                internal void AddEntry([NotNull] string key, [NotNull] string text) =>
                    AddEntry(new Translation(key, text));

                private void AddEntry([NotNull] Translation translation) =>
                    _entries[translation.Key] = translation;

                private sealed class Translation : ITranslation
                {
                    public Translation([NotNull] string key, [NotNull] string text)
                    {
                        Key = new TranslationKey(key);
                        Text = text ?? throw new ArgumentNullException("text");
                    }

                    public TranslationKey Key { get; }
                    public string Text { get; }
                }
            }
        }
    }
}
