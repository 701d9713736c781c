/*
 * One step inside an assessment record, serialized with Newtonsoft.Json; it holds the step name
 * and its scored sub-steps, either of which may be null.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
    internal sealed class AssessmentStepData
    {
        [JsonProperty]
        [CanBeNull]
        internal string Step { get; set; }

        [JsonProperty]
        [CanBeNull]
        [ItemNotNull]
        internal AssessmentSubStepData[] SubSteps { get; set; }
    }
}
