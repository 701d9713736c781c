/*
 * One hotspot section read from JSON, with a localized title and description, a thumbnail path and
 * its screens. The hotspot download service rewrites the thumbnail and the screen images to local
 * paths before storing the section.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class HotspotSectionData
    {
        [JsonProperty] [CanBeNull] internal string? Key         { get; set; }
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[]? Title { get; set; }
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[]? Description { get; set; }
        [JsonProperty] [CanBeNull] internal string? Thumbnail   { get; set; }
        [JsonProperty] [CanBeNull] [ItemNotNull] internal ScreenData[]? Screens     { get; set; }
    }
}
