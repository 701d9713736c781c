/*
 * JSON record of one published workflow version; explicit IVersionData members convert its raw
 * fields into the typed values the version factory reads.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowVersionData : IVersionData
  {
    [CanBeNull]
    [JsonProperty] internal string id { get; set; }

    [JsonIgnore] Version IVersionData.AppVersion => EncodedVersion.Decode(AppVersion);

    /// <summary>
    /// Parses the version name, e.g. "1.2.3" becomes Version 1.2.3. A missing name throws
    /// IncompleteDataException carrying the integer Version, and a malformed one makes
    /// Version.Parse throw.
    /// </summary>
    [JsonIgnore] Version IVersionData.ContentVersion => System.Version.Parse(Name ?? throw new IncompleteDataException(Version, nameof(Name)));

    [JsonIgnore] int IVersionData.PackageSize => PackageSize;

    bool IVersionData.ForceUpdate => ForceUpdate;

    /// <summary>
    ///   This is the string representation of the version.
    /// </summary>
    [CanBeNull]
    [JsonProperty]
    internal string Name { get; set; }

    [JsonProperty] internal int Version { get; set; }

    [JsonProperty] internal int AppVersion { get; set; }

    [JsonProperty]
    internal bool ARSupport { get; set; }

    [CanBeNull]
    [JsonProperty]
    internal string SimulationScene { get; set; }

    [JsonProperty] internal int PackageSize { get; set; }

    [JsonProperty] internal bool ForceUpdate { get; set; }
  }
}
