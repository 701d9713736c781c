/*
 * Smallest scored unit of an assessment: a sub-step name and the points stored for it, serialized
 * with Newtonsoft.Json.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
    internal sealed class AssessmentSubStepData
    {
        [JsonProperty]
        [CanBeNull]
        internal string SubStep { get; set; }

        [JsonProperty]
        internal float Points { get; set; }
    }
}
