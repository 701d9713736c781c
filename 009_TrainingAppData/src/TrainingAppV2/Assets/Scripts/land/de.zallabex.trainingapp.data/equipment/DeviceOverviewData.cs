/*
 * Holds one device record read from JSON and presents it as IContentData. The key comes from Name,
 * the thumbnail is read and written through DeviceDescription, the cache type is the class name,
 * and the cache ID is ID as text.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// POCO representing the device overview file.
    /// </summary>
    [Serializable]
    public sealed class DeviceOverviewData : IContentData
    {
        #region IContentData

        [JsonIgnore]
        string IContentData.Key => Name ?? throw new IncompleteDataException("Name");

        [JsonIgnore]
        string? IContentData.Thumbnail
        {
            get => DeviceDescription?.Thumbnail;
            // A thumbnail can only be written where there is a description to hold it. Without one
            // the setter throws, while the getter just returns null.
            set
            {
                if (DeviceDescription == null)
                {
                    throw new IncompleteDataException(ID, "DeviceDescription");
                }

                DeviceDescription.Thumbnail = value;
            }
        }

        [JsonIgnore]
        public string CacheType
        {
            get => GetType().Name;
            // Assignments are discarded, so the property always reports the runtime class name,
            // DeviceOverviewData.
            set { }
        }

        [JsonIgnore]
        string IContentData.CacheID => ID.ToString() ?? throw new IncompleteDataException("ID");

        #endregion

        [JsonProperty] internal int ID { get; set; }

        [JsonProperty]
        [CanBeNull]
        internal string? Name { get; set; }

        [CanBeNull]
        [JsonProperty]
        internal DeviceConfiguration? DeviceConfiguration { get; set; }

        [CanBeNull]
        [JsonProperty]
        internal DeviceDescriptionData? DeviceDescription { get; set; }

        [CanBeNull]
        [JsonProperty]
        internal LicenseInformation? LicenseInformation { get; set; }
    }
}
