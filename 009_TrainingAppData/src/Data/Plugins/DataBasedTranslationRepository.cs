/*
 * Serves translations from a flat list of remote entries, each holding one key, one language and
 * one value. GetKeys lists each distinct non-empty key. GetTranslation waits for the whole list
 * and groups the entries by key into one TranslationData per key, with one entry per language. It
 * then picks the group whose key matches while ignoring case, and converts that group to
 * translations. Both methods call GetAll on the repository every time they are called.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

using UniRx;

using System.Collections.Generic;

using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed class DataBasedTranslationRepository : ITranslationRepository
    {
        [NotNull]
        private readonly IRepository<TranslationEntryRemoteData> _dataRepository;

        public DataBasedTranslationRepository([NotNull] IRepository<TranslationEntryRemoteData> dataRepository)
        {
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
        }

        public IObservable<TranslationKey> GetKeys()
        {
            // Null and empty keys are dropped, and Distinct compares the rest by exact string
            // equality, so "Title" and "title" come out as two separate keys.
            return _dataRepository
                .GetAll()
                .Select(DataKey)
                .Where(NotNull)
                .Distinct()
                .Select(BuildKey);
        }

        public IObservable<IImmediateTranslations> GetTranslation(TranslationKey key)
        {
            // ToArray waits for the repository to complete, so the grouping sees every entry
            // before any match is tried. When no group matches, SingleOrDefault emits null and the
            // following Where drops it, so an unknown key completes with no value.
            return _dataRepository
                .GetAll()
                .ToArray()
                .SelectMany(ConvertToTranslationData)
                .SingleOrDefault(data => MatchingKey(data, key))
                .Where(data => data != null)
                .Select(BuildTranslation);
        }
        
        private static TranslationKey BuildKey([NotNull] string key)
        {
            return new TranslationKey(key ?? throw new IncompleteDataException(nameof(key)));
        }

        [NotNull]
        private static IImmediateTranslations BuildTranslation([NotNull] TranslationData data)
        {
            return data.ToTranslation();
        }

        [CanBeNull]
        private static string DataKey([NotNull] TranslationEntryRemoteData data)
        {
            return data.Key;
        }
        
        private IEnumerable<TranslationData> ConvertToTranslationData(
            [NotNull] TranslationEntryRemoteData[] translationEntryRemoteData)
        {
            // The dictionary uses its default exact comparison. Example: entries (greet, en),
            // (greet, de) and (bye, en) give two groups, greet with two entries and bye with one.
            var translationDataByKey = new Dictionary<string, TranslationData>();

            foreach (var entryRemoteData in translationEntryRemoteData)
            {
                // One entry without a key fails the whole conversion, and with it the
                // GetTranslation stream. GetKeys instead filters such entries out.
                if (entryRemoteData.Key == null)
                {
                    throw new ArgumentNullException(nameof(TranslationEntryRemoteData.Key));
                }
                
                if (translationDataByKey.TryGetValue(entryRemoteData.Key, out var alreadyAvailableData))
                {
                    // A later entry for a known key rebuilds the array with the new entry at the
                    // end, so entries keep the order in which they arrived.
                    alreadyAvailableData.TranslationEntries = alreadyAvailableData.TranslationEntries?
                        .Append(CreateNewTranslationEntry(entryRemoteData))
                        .ToArray();
                    continue;
                }

                translationDataByKey.Add(entryRemoteData.Key, new TranslationData
                {
                    Key = entryRemoteData.Key,
                    TranslationEntries = new []
                    {
                        CreateNewTranslationEntry(entryRemoteData)
                    }
                });
            }
            
            return translationDataByKey.Values;
        }

        private static TranslationEntryData CreateNewTranslationEntry(TranslationEntryRemoteData entryRemoteData)
        {
            return new TranslationEntryData
            {
                Value = entryRemoteData.Value,
                Language = new LanguageData
                {
                    Key = entryRemoteData.LanguageKey,
                    Name = entryRemoteData.LanguageName
                }
            };
        }

        private static bool MatchingKey([NotNull] TranslationData data, TranslationKey key)
        {
            // The comparison is ordinal and ignores case, so a requested key "TITLE" finds the
            // group stored as "Title".
            return string.Equals(data.Key, key.Name, StringComparison.OrdinalIgnoreCase);
        }

        private static bool NotNull([CanBeNull] string key)
        {
            // Returns true only for keys with at least one character, so empty strings are treated
            // the same as null.
            return !string.IsNullOrEmpty(key);
        }
    }
}
