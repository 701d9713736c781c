/*
 * JSON data for a translation axis; adds a three-component offset to the inherited range and axis
 * fields.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using Newtonsoft.Json;

    internal sealed class TranslationAxisData : TransformationAxisDataBase
    {
        [JsonProperty]
        internal float OffsetX { get; set; }

        [JsonProperty]
        internal float OffsetY { get; set; }

        [JsonProperty]
        internal float OffsetZ { get; set; }
    }
}
