using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   An entry of a workflow's phase list ('phases.json'); its steps are in '&lt;Key&gt;.json'.
  /// </summary>
  internal sealed class WorkflowPhaseData
  {
    [CanBeNull] [JsonProperty] internal string Key { get; set; }

    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Title { get; set; }

    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Description { get; set; }

    /// <summary>A file of the workflow's assets.</summary>
    [CanBeNull] [JsonProperty] internal string Thumbnail { get; set; }

    [JsonProperty] internal bool ARSupport { get; set; }

    [JsonProperty] internal BusinessUnit BusinessUnit { get; set; }
  }
}
