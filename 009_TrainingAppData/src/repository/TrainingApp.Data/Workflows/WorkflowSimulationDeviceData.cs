using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <remarks>
    /// Should be immutable, to not be affected by unwanted changes.
    /// </remarks>
    internal sealed class WorkflowSimulationDeviceData
    {
        #region JSON properties

        /// <summary>
        /// Key of the device.
        /// </summary>
        [JsonProperty, CanBeNull]
        public string Key { get; set; }

        /// <summary>
        /// What mode to set.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))]
        internal WorkflowSimulationLockState DefaultLockState { get; set; }

        /// <summary>
        /// Simulated axes of the device.
        /// </summary>
        [JsonProperty, CanBeNull, ItemNotNull]
        internal WorkflowSimulationAxisData[] Axes { get; set; }

        #endregion JSON properties
    }
}
