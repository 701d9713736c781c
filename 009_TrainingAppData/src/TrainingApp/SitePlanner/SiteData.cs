/*
 * JSON-mapped site record holding its assets, attributes and free-form metadata, plus the
 * IContentData view that other code reads. Key and CacheID both return _id and throw
 * IncompleteDataException when it is missing. The thumbnail lives in the first asset's first
 * uploaded image URL. Reading it trims the URL to the part after "api/", and writing replaces that
 * entry or appends one. The supporting classes hold asset attributes, per-file specification and
 * contact details.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    [Serializable]
    public sealed class SiteData : IContentData
    {
        [JsonProperty] public string _id { get; set; }
        [JsonProperty] public string Name { get; set; }
        [JsonProperty] public string RelativePath { get; set; }
        [JsonProperty] public AssetAttributes Attributes { get; set; }
        [JsonProperty] public List<string> Tags { get; set; }
        [JsonProperty] public List<SiteAssetData> Assets { get; set; }
        [JsonProperty] public string Description { get; set; }
        [JsonProperty] public string ApplicationId {get;set;}
        [JsonProperty] public object CustomMetaData { get; set; }
        [JsonIgnore]
        string IContentData.Key {
            get => _id ?? throw new IncompleteDataException(nameof(_id));
        }

        [JsonIgnore]
        string IContentData.Thumbnail
        {
            // Needs at least one asset with a non-null image list. An empty image list makes
            // ElementAtOrDefault return null, which GetRelativeUrlFrom turns into an empty string.
            get => GetRelativeUrlFrom(Assets[0].UploadedImageURL.ElementAtOrDefault(0));
            set
            {
                // The setter stores the value exactly as given. A value read back through the
                // getter therefore matches it only when it contains no "api/".
                if (Assets[0].UploadedImageURL.Count > 0)
                {
                    Assets[0].UploadedImageURL[0] = value;
                    return;
                }

                Assets[0].UploadedImageURL.Add(value);
            }
        }
        /// <summary>
        /// Returns the text after the first "api/", compared ordinally, so "x/api/files/t.png"
        /// gives "files/t.png".
        /// </summary>
        private static string GetRelativeUrlFrom(string absoluteUrl)
        {
            try
            {
                var relativeStart = absoluteUrl.IndexOf("api/", StringComparison.Ordinal);
                // Without an "api/" marker, the input is returned unchanged.
                if (relativeStart <= -1)
                {
                    return absoluteUrl;
                }
                // Adding 4 skips the length of "api/" itself.
                relativeStart = relativeStart + 4;
                var relativeUrl = absoluteUrl.Substring(relativeStart);

                return relativeUrl;
            }
            catch (Exception)
            {
                // This is reached when the input is null, because the IndexOf call throws and the
                // result becomes an empty string.
                return string.Empty;
            }
        }

        [JsonIgnore]
        string IContentData.CacheID => _id ?? throw new IncompleteDataException(nameof(_id));

        /// <summary>
        /// The setter discards its value, and the getter reports the runtime class name,
        /// "SiteData", because the class is sealed.
        /// </summary>
        [JsonIgnore] public string CacheType { get => GetType().Name; set{ } }
        
    }


    public class AssetAttributes
    {
        [JsonProperty] public ContactInfo PrimaryContact { get; set; }
        [JsonProperty] public string Uploader { get; set; }
        [JsonProperty] public DateTime CreationDate { get; set; }
        [JsonProperty] public string[] VersionNo { get; set; }
        [JsonProperty] public DateTime LastUpdated { get; set; }
        /// <summary>
        /// Nullable enums let an absent status or visibility stay null instead of becoming the
        /// first enum value.
        /// </summary>
        [JsonProperty] public AssetStatus? ProductStatus { get; set; }
        [JsonProperty] public Accessibility? Visibility { get; set; }
        [JsonProperty] public string SelectedQuality { get; set; }
        [JsonProperty] public string CompatibilityWithUnity { get; set; }
        [JsonProperty] public DateTime? MaintainedUntil { get; set; }
        [JsonProperty] public List<string> PrivilegedFilesURL { get; set; }

        /// <summary>
        /// The list starts empty, so PrivilegedFilesURL is non-null when the JSON omits it.
        /// </summary>
        public AssetAttributes()
        {
            PrivilegedFilesURL = new List<string>();
        }
    }
    public class AssetFileSpecification
    {
        [JsonProperty] public string FileType { get; set; }
        [JsonProperty] public Quality FileQuality { get; set; }
        [JsonProperty] public string FileFormat { get; set; }
        [JsonProperty] public Quality TextureQuality { get; set; }
        [JsonProperty] public bool Rigged { get; set; }
        [JsonProperty] public bool Animation { get; set; }
        [JsonProperty] public bool Spin { get; set; }
        [JsonProperty] public bool MovementLogic { get; set; }
        [JsonProperty] public bool Interaction { get; set; }
        [JsonProperty] public bool UserInteraction { get; set; }
        [JsonProperty] public bool JoystickInteraction { get; set; }
        [JsonProperty] public bool AutomaticallyUpdateViaGit { get; set; }
        [JsonProperty] public int PolygonCount { get; set; }
        /// <summary>
        /// Read as a flag by SiteAssetDownloadPathResolver: any nonzero value adds the windows
        /// platform query to the remote path.
        /// </summary>
        [JsonProperty] public int BuildUnityAssetBundles { get; set; }
    }
    public class ContactInfo
    {
        [JsonProperty] public string Name { get; set; }
        [JsonProperty] public string EmailId { get; set; }
    }
}
