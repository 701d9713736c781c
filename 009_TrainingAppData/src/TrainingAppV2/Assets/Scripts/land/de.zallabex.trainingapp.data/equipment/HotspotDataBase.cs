/*
 * Base for hotspot records, holding the X and Y position read from JSON.
 */
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal abstract class HotspotDataBase
    {
        [JsonProperty] internal float X { get; set; }
        [JsonProperty] internal float Y { get; set; }
    }
}
