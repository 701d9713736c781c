/*
 * Holds one device version record read from JSON and maps it to IVersionData. The app version is
 * decoded from the integer AppVersion, the content version is parsed from Name, and ForceUpdate
 * and PackageSize pass through unchanged.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Newtonsoft.Json;


namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// POCO representing the device versions file.
    /// </summary>
    public sealed class DeviceVersionData : IVersionData
    {
        #region IVersionData

        [JsonIgnore]
        Version IVersionData.AppVersion => EncodedVersion.Decode(AppVersion);

        [JsonIgnore]
        bool IVersionData.ForceUpdate => ForceUpdate;

        /// <summary>
        /// Name must be a dotted version string such as "1.2.3". The type is written as
        /// System.Version because, inside this class, the int Version property hides the type name.
        /// A missing Name throws IncompleteDataException.
        /// </summary>
        [JsonIgnore]
        Version IVersionData.ContentVersion => System.Version.Parse(Name ?? throw new IncompleteDataException(ID, "Name"));

        [JsonIgnore]
        int IVersionData.PackageSize => PackageSize;

        #endregion

        [JsonProperty] internal int                          ID          { get; set; }
        [JsonProperty] [CanBeNull] internal string? Name { get; set; }
        [JsonProperty] internal int                          Version     { get; set; }
        [JsonProperty] internal int                          AppVersion  { get; set; }
        [JsonProperty] internal int                          Status      { get; set; }
        [JsonProperty] internal int                          PackageSize { get; set; }
        [JsonProperty] internal bool                         ForceUpdate { get; set; }
    }
}
