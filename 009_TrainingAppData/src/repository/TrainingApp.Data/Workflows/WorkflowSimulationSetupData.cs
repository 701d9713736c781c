using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <remarks>
    /// Should be immutable, to not be affected by unwanted changes.
    /// </remarks>
    internal sealed class WorkflowSimulationSetupData
    {
        #region JSON properties

        /// <summary>
        /// Optional lock mode to use for all axes in the simulation,
        /// if not specified per simulation device in <see cref="Devices"/>.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(StringEnumConverter)), CanBeNull]
        internal WorkflowSimulationLockState? DefaultAxisLockState { get; set; }

        /// <summary>
        /// Optional lock mode to use for all controls in the simulation,
        /// if not specified per simulation control in <see cref="Controls"/>.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(StringEnumConverter)), CanBeNull]
        internal WorkflowSimulationLockState? DefaultControlLockState { get; set; }

        /// <summary>
        /// Optional system position setting.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal string SystemPosition { get; set; }

        /// <summary>
        /// Specification of simulated devices, if any.
        /// </summary>
        [JsonProperty, CanBeNull, ItemNotNull]
        internal WorkflowSimulationDeviceData[] Devices { get; set; }

        /// <summary>
        /// Specification of simulated controls, if any.
        /// </summary>
        [JsonProperty, CanBeNull, ItemNotNull]
        internal WorkflowSimulationControlData[] Controls { get; set; }

        #endregion JSON properties
    }
}
