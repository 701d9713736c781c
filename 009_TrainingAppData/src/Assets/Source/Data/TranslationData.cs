/*
 * JSON-mapped record pairing one key with its entries across languages; RuntimeTranslations builds
 * these by grouping remote entries, and either member may be null.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    public sealed class TranslationData
    {
        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Key { get; set; }

        [CanBeNull, ItemNotNull, JsonProperty, UsedImplicitly]
        internal TranslationEntryData[] TranslationEntries { get; set; }
    }
}
