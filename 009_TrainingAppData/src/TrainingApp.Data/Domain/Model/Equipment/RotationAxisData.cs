/*
 * JSON data for a rotation axis; adds one offset to the inherited axis fields.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using Newtonsoft.Json;

    internal sealed class RotationAxisData : TransformationAxisDataBase
    {
        [JsonProperty]
        internal float Offset { get; set; }
    }
}
