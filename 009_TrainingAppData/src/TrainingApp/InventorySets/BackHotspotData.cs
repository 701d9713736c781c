/*
 * Hotspot record holding a screen ID and an optional target key.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class BackHotspotData : HotspotDataBase
    {
        [JsonProperty] internal int BackToScreenID { get; set; }

        [CanBeNull]
        [JsonProperty]
        internal string TargetKey { get; set; }

        /// <summary>
        /// Newtonsoft convention: returning false leaves BackToScreenID out when writing JSON,
        /// though reading still fills it.
        /// </summary>
        public bool ShouldSerializeBackToScreenID() 
            => false;
    }
}
