using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   An asset of a sub-step: its target and hotspots, and one of image, instructions, simulation or video.
  /// </summary>
  internal sealed class WorkflowAssetData
  {
    [CanBeNull] [JsonProperty] internal string Target { get; set; }

    [CanBeNull] [ItemNotNull] [JsonProperty] internal WorkflowHotspotData[] Hotspots { get; set; }

    [CanBeNull] [JsonProperty] internal WorkflowImageAssetData Image { get; set; }

    [CanBeNull] [JsonProperty] internal WorkflowInstructionsAssetData Instructions { get; set; }

    [CanBeNull] [JsonProperty] internal WorkflowSimulationAssetData Simulation { get; set; }

    [CanBeNull] [JsonProperty] internal WorkflowVideoAssetData Video { get; set; }
  }
}
