/*
 * Flat JSON record of one text for one key in one language. RuntimeTranslations groups these by
 * Key and throws on a null key, and StyleConvertingPageDataRepository rewrites their Value.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    public sealed class TranslationEntryRemoteData
    {
        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Key { get; set; }

        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Value { get; set; }

        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string LanguageKey { get; set; }

        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string LanguageName { get; set; }
    }
}
