/*
 * JSON-mapped record of one uploaded site asset file: identifiers, version text, platform, image
 * URLs, size and a file specification. Its explicit IVersionData view derives versions through
 * EncodedVersion, truncates the size to int and always reports no forced update.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.SitePlanner {
    public sealed class SiteAssetData : Domain.IVersionData
    {
        [JsonProperty] public object _id { get; set; }
        [JsonProperty] public string FilePath { get; set; }
        [JsonProperty] public string VersionNo { get; set; }
        [JsonProperty] public string Platform { get; set; }
        [JsonProperty] public bool Deleted { get; set; }
        [JsonProperty] public List<string> SnapshotURL { get; set; }
        [JsonProperty] public List<string> UploadedImageURL { get; set; }
        [JsonProperty] public int ThreedFileCount { get; set; }
        [JsonProperty] public double FileSize { get; set; }

        [JsonProperty]
        public AssetFileSpecification Specification { get; set; }

        /*** IVersionData Properties (Begin). ***/

        [JsonIgnore]
        Version Domain.IVersionData.AppVersion => EncodedVersion.Decode(1000000);

        [JsonIgnore]
        Version Domain.IVersionData.ContentVersion => EncodedVersion.Decode(int.TryParse(VersionNo, out var contentVersion) ? contentVersion * 1000000 : 1000000);

        [JsonIgnore]
        int Domain.IVersionData.PackageSize => (int) FileSize;

        [JsonIgnore]
        bool Domain.IVersionData.ForceUpdate => false;

        /*** IVersionData Properties (End). ***/
    }
}
