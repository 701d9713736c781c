using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// A legal page (terms of use, data consent) as the server sends it.
    /// </summary>
    public sealed class PageData
    {
        [CanBeNull, JsonProperty] internal string Name { get; set; }

        [CanBeNull, JsonProperty] internal TranslationEntryRemoteData[] Title { get; set; }

        [CanBeNull, JsonProperty] internal TranslationEntryRemoteData[] Contents { get; set; }
    }
}
