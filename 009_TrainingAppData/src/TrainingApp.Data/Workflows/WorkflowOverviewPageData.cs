using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   A page of a workflow's overview ('overview.json'): its title and blocks of text, an image or authors.
  ///   Images and portraits are files of the workflow's assets.
  /// </summary>
  internal sealed class WorkflowOverviewPageData
  {
    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Title { get; set; }

    [CanBeNull] [ItemNotNull] [JsonProperty] internal BlockData[] Blocks { get; set; }

    internal sealed class BlockData
    {
      [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Text { get; set; }

      [CanBeNull] [JsonProperty] internal string Image { get; set; }

      [CanBeNull] [ItemNotNull] [JsonProperty] internal AuthorData[] Authors { get; set; }
    }

    internal sealed class AuthorData
    {
      [CanBeNull] [JsonProperty] internal string Name { get; set; }

      [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Description { get; set; }

      [CanBeNull] [JsonProperty] internal string Portrait { get; set; }
    }
  }
}
