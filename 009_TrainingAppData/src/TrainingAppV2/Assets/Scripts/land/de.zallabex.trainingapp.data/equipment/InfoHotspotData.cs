/*
 * Info hotspots carry a localized title and text on top of their position. InfoHotspotDataBase is
 * shared with forward hotspots, and InfoHotspotData adds nothing to it.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class InfoHotspotData : InfoHotspotDataBase
    {
    }

    internal abstract class InfoHotspotDataBase : HotspotDataBase
    {
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[]? Title { get; set; }
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[]? Text  { get; set; }
    }
}
