using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   A hotspot on an asset: a frame or an icon at a position (in the asset's 0..1 space).
  /// </summary>
  internal sealed class WorkflowHotspotData
  {
    [JsonProperty] internal Vector2 Position { get; set; }

    [JsonProperty] internal bool Interactable { get; set; }

    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Text { get; set; }

    [CanBeNull] [JsonProperty] internal FrameData Frame { get; set; }

    [CanBeNull] [JsonProperty] internal IconData Icon { get; set; }

    internal sealed class FrameData
    {
      [JsonProperty] internal float Width { get; set; }

      [JsonProperty] internal float Height { get; set; }
    }

    internal sealed class IconData
    {
      [JsonProperty] internal WorkflowHotspotGlyph Glyph { get; set; }

      [JsonProperty] internal float Rotation { get; set; }
    }
  }
}
