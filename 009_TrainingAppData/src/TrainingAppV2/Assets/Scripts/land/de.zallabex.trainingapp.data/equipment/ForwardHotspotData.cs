/*
 * Forward hotspot record. Through Json.NET's ShouldSerialize convention, SwitchToScreenID is read
 * from JSON but never written back; only the resolved TargetKey is kept.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class ForwardHotspotData : InfoHotspotDataBase
    {
        [JsonProperty] internal int              SwitchToScreenID { get; set; }
        [JsonProperty] [CanBeNull] internal string? TargetKey        { get; set; }

        public bool ShouldSerializeSwitchToScreenID() => false;
    }
}
