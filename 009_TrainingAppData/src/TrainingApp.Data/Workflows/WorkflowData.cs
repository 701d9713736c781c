/*
 * Describes one workflow list entry as Newtonsoft.Json reads it: key, translated title and
 * description, thumbnail, configuration, device configuration, business unit and licence
 * information. The IContentData members are computed and excluded from JSON. The key also serves
 * as the cache ID.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   An entry of the workflow list ('workflows' on the server, 'workflows.json' locally).
  /// </summary>
  public sealed class WorkflowData : IContentData
  {
    /// <summary>
    /// Unlike CacheID, this throws IncompleteDataException when the key is missing.
    /// </summary>
    [JsonIgnore] string IContentData.Key => Key ?? throw new IncompleteDataException(nameof(Key));

    /// <summary>
    /// Always reports the runtime type name ("WorkflowData"); the empty setter discards any value
    /// assigned, e.g. on deserialization.
    /// </summary>
    [JsonIgnore] public string CacheType { get => GetType().Name; set { } }

    [JsonIgnore] string IContentData.CacheID => Key;

    [CanBeNull] [JsonProperty] internal string Key { get; set; }

    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Title { get; set; }

    [CanBeNull] [JsonProperty] internal TranslationEntryRemoteData[] Description { get; set; }

    [CanBeNull] [JsonProperty] public string Thumbnail { get; set; }

    [CanBeNull] [JsonProperty] internal string Configuration { get; set; }

    [CanBeNull] [JsonProperty] internal DeviceConfiguration DeviceConfiguration { get; set; }

    [JsonProperty] internal BusinessUnit BusinessUnit { get; set; }

    [CanBeNull] [JsonProperty] internal LicenseInformation LicenseInformation { get; set; }
  }
}
