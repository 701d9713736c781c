using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <remarks>
    /// Should be immutable, to not be affected by unwanted changes.
    /// </remarks>
    internal sealed class WorkflowSimulationControlData
    {
        #region JSON properties

        /// <summary>
        /// Key of the axis or control.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal string Key { get; set; }

        /// <summary>
        /// What mode to set for the either the full device or the specific control, if applicable.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))]
        internal WorkflowSimulationLockState LockState { get; set; }

        #endregion JSON properties
    }
}
