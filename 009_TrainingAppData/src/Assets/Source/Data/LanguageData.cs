/*
 * Language of a translation entry, a key and a name; JsonProperty lets JSON serialization reach
 * these internal properties.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    internal sealed class LanguageData
    {
        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Key { get; set; }

        [CanBeNull, JsonProperty, UsedImplicitly]
        internal string Name { get; set; }
    }
}
