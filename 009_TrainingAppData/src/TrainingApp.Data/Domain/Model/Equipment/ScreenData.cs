/*
 * JSON data for one screen: its key, image name and three optional hotspot arrays for information,
 * forward and back hotspots. The ID is filled from JSON but left out when the object is written
 * back.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// The debugger shows entries as "#ID - Key", e.g. "#3 - intro".
    /// </summary>
    [DebuggerDisplay("#{ID} - {Key}")]
    internal sealed class ScreenData
    {
        [JsonProperty]
        internal int ID { get; set; }

        [JsonProperty]
        [CanBeNull] internal string Key { get; set; }

        [JsonProperty]
        [CanBeNull] internal string Image { get; set; }

        [JsonProperty]
        [CanBeNull, ItemNotNull] internal InfoHotspotData[] Informations { get; set; }

        [JsonProperty]
        [CanBeNull, ItemNotNull] internal ForwardHotspotData[] SwitchToScreens { get; set; }

        [JsonProperty]
        [CanBeNull, ItemNotNull] internal BackHotspotData[] BackToScreens { get; set; }

        // ReSharper disable once UnusedMember.Local - Required by JSON.net (see: https://www.newtonsoft.com/json/help/html/ConditionalProperties.htm)
        public bool ShouldSerializeID()
        {
            // Json.NET finds this method by its ShouldSerialize naming convention. Returning false
            // drops ID from serialized output, while deserialization still sets it.
            return false;
        }
    }
}
