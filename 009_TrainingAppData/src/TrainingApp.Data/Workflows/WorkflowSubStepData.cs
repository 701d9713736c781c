/*
 * JSON shape of one workflow sub-step, deserialized by Newtonsoft.Json and validated when the step
 * repository turns it into a domain sub-step.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zallabex.TrainingApp.Data.Workflows
{
  internal sealed class WorkflowSubStepData
  {
    [CanBeNull]
    [JsonProperty]
    internal string Key { get; set; }

    [CanBeNull]
    [JsonProperty]
    internal TranslationEntryRemoteData[] Instructions { get; set; }

    [CanBeNull]
    [JsonProperty]
    internal string Layout { get; set; }

    [CanBeNull]
    [JsonProperty]
    [ItemNotNull]
    internal WorkflowAssetData[] Assets { get; set; }

    /// <summary>
    /// Read from the enum member's name in JSON; an absent field leaves the enum's default value.
    /// </summary>
    [JsonProperty]
    [JsonConverter(typeof(StringEnumConverter))]
    internal WorkflowInteraction Interaction { get; set; }

    [CanBeNull]
    [JsonProperty]
    internal WorkflowSimulationSetupData SimulationSetup { get; set; }

    /// <summary>
    /// An absent field deserializes as false.
    /// </summary>
    [CanBeNull]
    [JsonProperty]
    internal bool IsAssessmentAvailable { get; set; }

    [CanBeNull]
    [JsonProperty]
    internal TranslationEntryRemoteData[] Question { get; set; }
  }
}
