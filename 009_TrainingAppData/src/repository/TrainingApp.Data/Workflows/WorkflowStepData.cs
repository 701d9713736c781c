using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <remarks>
    /// Should be immutable, to not be affected by unwanted changes.
    /// </remarks>
    internal sealed class WorkflowStepData
    {
        #region JSON properties

        /// <summary>
        /// Key of the step.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal string Key { get; set; }

        /// <summary>
        /// Translatable title.
        /// </summary>
        [JsonProperty, CanBeNull]
        internal TranslationEntryRemoteData[] Title { get; set; }

        /// <summary>
        /// The sub-steps of this step, if any.
        /// </summary>
        [JsonProperty, CanBeNull, ItemNotNull]
        internal WorkflowSubStepData[] Steps { get; set; }

        #endregion JSON properties
    }
}
