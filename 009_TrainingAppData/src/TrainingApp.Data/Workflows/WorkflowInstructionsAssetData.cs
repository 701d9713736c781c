/*
 * JSON shape of an instructions asset: translated instruction blocks, an indent string, the list
 * type, and two time spans for the display interval and the fade-in.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  internal sealed class WorkflowInstructionsAssetData
  {
    /// <summary>One entry per instruction block.</summary>
    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Instructions { get; set; }

    [CanBeNull] [JsonProperty] internal string Indent { get; set; }

    [JsonProperty] internal InstructionListType ListType { get; set; }

    [JsonProperty] internal TimeSpan DisplayInterval { get; set; }

    [JsonProperty] internal TimeSpan FadeInDuration { get; set; }
  }
}
