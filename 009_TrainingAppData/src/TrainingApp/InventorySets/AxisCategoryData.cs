/*
 * JSON-mapped record of one axis category: an optional key and name, plus three arrays that group
 * rotation, translation and virtual axis data. Any of the arrays may be null when the input leaves
 * it out, but the arrays hold no null items.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class AxisCategoryData
    {
        [JsonProperty]
        [CanBeNull]
        internal string Key { get; set; }

        [JsonProperty]
        [CanBeNull]
        internal string Name { get; set; }

        [JsonProperty]
        [ItemNotNull]
        [CanBeNull]
        internal RotationAxisData[] RotationAxes { get; set; }

        [JsonProperty]
        [ItemNotNull]
        [CanBeNull]
        internal TranslationAxisData[] TranslationAxes { get; set; }

        [JsonProperty]
        [ItemNotNull]
        [CanBeNull]
        internal VirtualAxisData[] VirtualAxes { get; set; }
    }
}
