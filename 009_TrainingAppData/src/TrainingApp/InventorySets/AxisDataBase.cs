/*
 * Shared JSON-mapped fields for axis records: a name and key, an axis type, and float motion
 * parameters for start value, maximum speed, acceleration and deceleration. The class is abstract,
 * so only subclasses are ever created.
 */
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal abstract class AxisDataBase
    {
        [JsonProperty]
        [CanBeNull]
        internal string Name { get; set; }

        [JsonProperty]
        [CanBeNull]
        internal string Key { get; set; }

        [JsonProperty]
        internal AxisType Type { get; set; }
        [JsonProperty]
        internal float StartValue { get; set; }
        [JsonProperty]
        internal float MaxSpeed { get; set; }
        [JsonProperty]
        internal float Acceleration { get; set; }
        [JsonProperty]
        internal float Deceleration { get; set; }
    }
}
