/*
 * JSON-mapped record of one device feature: an AR flag, a numeric ID, a name and description as
 * translation-entry arrays, and optional scene address and thumbnail strings.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;

namespace Zallabex.TrainingApp.Data.Equipment
{
    [Serializable]
    public sealed class DeviceFeatureData
    {
        [JsonProperty] internal bool AR { get; set; }
        [JsonProperty] internal int ID { get; set; }
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[] Name { get; set; }
        [JsonProperty] [CanBeNull] internal TranslationEntryRemoteData[] Description { get; set; }
        [JsonProperty] [CanBeNull] internal string SceneAddress { get; set; }
        [JsonProperty] [CanBeNull] internal string Thumbnail { get; set; }
    }
}
