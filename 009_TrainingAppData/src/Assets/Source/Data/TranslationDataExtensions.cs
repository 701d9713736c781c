/*
 * Converts the server's per-language entries into the app's translation data and then into an
 * immediate translation, the path the legal page repository takes.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Inline translations: the entries of one key, one per language, as the server sends them.
    /// </summary>
    internal static class TranslationDataExtensions
    {
        [NotNull]
        internal static TranslationData ConvertToTranslationData([NotNull, ItemNotNull] this IEnumerable<TranslationEntryRemoteData> entries)
        {
            // Read into an array once so the key lookup and the entry projection see the same
            // items; the key comes from the first entry and is null when there are none.
            var list = entries.ToArray();
            return new TranslationData
            {
                Key = list.FirstOrDefault()?.Key,
                TranslationEntries = list.Select(e => new TranslationEntryData
                {
                    Value = e.Value,
                    Language = new LanguageData { Key = e.LanguageKey, Name = e.LanguageName }
                }).ToArray()
            };
        }

        /// <summary>
        /// A null entry list counts as empty, and entries lacking a value or a language are
        /// dropped: three entries, one without a value, give two.
        /// </summary>
        [NotNull]
        internal static IImmediateTranslations ToTranslation([NotNull] this TranslationData data) =>
            new Translation((data.TranslationEntries ?? new TranslationEntryData[0])
                            .Where(e => e.Value != null && e.Language != null)
                            .Select(e => TranslationEntry.From(e.Language, e.Value)));
    }
}
