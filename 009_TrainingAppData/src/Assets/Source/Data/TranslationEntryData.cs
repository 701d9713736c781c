/*
 * JSON-mapped text in one language; RuntimeTranslations skips entries whose Value is null or whose
 * Language lacks a key or name.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    internal sealed class TranslationEntryData
    {
        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Value { get; set; }

        [CanBeNull, JsonProperty, UsedImplicitly]
        internal LanguageData Language { get; set; }
    }
}
