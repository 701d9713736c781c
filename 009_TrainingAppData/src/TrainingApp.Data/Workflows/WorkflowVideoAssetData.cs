/*
 * JSON shape of a video asset: a path relative to the workflow's assets folder, a seek flag, and
 * the start and end offsets.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  internal sealed class WorkflowVideoAssetData
  {
    [CanBeNull]
    [JsonProperty]
    internal string Path { get; set; }

    [JsonProperty]
    internal bool CanSeek { get; set; }

    [JsonProperty]
    internal TimeSpan StartAt { get; set; }

    [JsonProperty]
    internal TimeSpan EndAt { get; set; }
  }
}
