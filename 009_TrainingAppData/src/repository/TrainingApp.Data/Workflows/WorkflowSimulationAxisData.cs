using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <remarks>
    /// Should be immutable, to not be affected by unwanted changes.
    /// </remarks>
    internal sealed class WorkflowSimulationAxisData
    {
        #region JSON properties

        /// <summary>
        /// Whether the lock state of the axis should be inverted.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal bool Inverted { get; set; }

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

        /// <summary>
        /// Start position, if applicable.
        ///
        /// Set as null in order to remain at whatever position was reached by the previous step.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal float? StartPosition { get; set; }

        /// <summary>
        /// Target position, if applicable.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal float? TargetPosition { get; set; }

        /// <summary>
        /// Margin around the target position.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal float? TargetMargin { get; set; }

        #endregion JSON properties
    }
}
