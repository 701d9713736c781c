/*
 * JSON shape of a simulation asset, holding only an optional camera tag.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  internal sealed class WorkflowSimulationAssetData
  {
    [CanBeNull] [JsonProperty] internal string CameraTag { get; set; }
  }
}
