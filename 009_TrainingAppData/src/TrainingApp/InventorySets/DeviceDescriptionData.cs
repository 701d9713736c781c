/*
 * JSON-mapped device description: a numeric ID, an optional thumbnail string, and a name and
 * description, each held as an array of translation entries.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;

namespace Zallabex.TrainingApp.Data.Equipment
{
    [Serializable]
    internal sealed class DeviceDescriptionData
    {
        [JsonProperty] internal int ID { get; set; }
        [JsonProperty][CanBeNull] internal string Thumbnail { get; set; }
        [JsonProperty][CanBeNull] internal TranslationEntryRemoteData[] Name { get; set; }
        [JsonProperty][CanBeNull] internal TranslationEntryRemoteData[] Description { get; set; }
    }
}
