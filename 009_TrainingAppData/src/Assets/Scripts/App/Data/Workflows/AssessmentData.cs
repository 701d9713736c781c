/*
 * Shape of one stored assessment record as read and written by Newtonsoft.Json: the user, workflow
 * and phase it belongs to, plus its scored steps. Any of these may be null in loaded data.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
    internal sealed class AssessmentData
    {
        [JsonProperty]
        [CanBeNull]
        internal string User { get; set; }

        [JsonProperty]
        [CanBeNull]
        internal string Workflow { get; set; }

        [JsonProperty]
        [CanBeNull]
        internal string Phase { get; set; }

        [JsonProperty]
        [CanBeNull]
        [ItemNotNull]
        internal AssessmentStepData[] Steps { get; set; }
    }
}
