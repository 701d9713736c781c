/*
 * Shared JSON fields for rotation and translation axes: a range plus the axis vector, given as
 * separate X, Y and Z floats.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using JetBrains.Annotations;
    using Newtonsoft.Json;

    internal abstract class TransformationAxisDataBase : AxisDataBase
    {
        [JsonProperty]
        internal float Range { get; set; }

        [JsonProperty]
        internal float AxisX { get; set; }

        [JsonProperty]
        internal float AxisY { get; set; }

        [JsonProperty]
        internal float AxisZ { get; set; }
    }
}
