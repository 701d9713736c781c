/*
 * JSON shape of an image asset: its file path and whether it may fade.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  internal sealed class WorkflowImageAssetData
  {
    [CanBeNull] [JsonProperty] internal string Path { get; set; }

    [JsonProperty] internal bool CanFade { get; set; }
  }
}
