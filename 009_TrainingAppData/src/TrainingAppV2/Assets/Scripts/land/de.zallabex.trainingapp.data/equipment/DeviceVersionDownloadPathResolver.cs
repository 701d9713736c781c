/*
 * Builds a device version's local cache path from the device and version names, and its remote
 * path from their numeric IDs.
 */
using System.IO;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// Separate download and cache paths for a device version by it's name. 
    /// </summary>
    public sealed class DeviceVersionDownloadPathResolver : IDownloadPathResolver<DeviceOverviewData, DeviceVersionData>
    {
        #region IDownloadPathResolver[DeviceOverviewData,DeviceVersionData]

        /// <summary>
        /// For example, device "Bike" with version "1.0" gives "devices/Bike/1.0", while IDs 7 and
        /// 3 give the remote path "devices/7/versions/3/".
        /// </summary>
        public string ResolveLocalPath(
            DeviceOverviewData data, DeviceVersionData version) =>
            $"devices/{ToPathSegment(data.Name)}/{ToPathSegment(version.Name)}";

        public string ResolveRemotePath(
            DeviceOverviewData data, DeviceVersionData version) => $"devices/{data.ID}/versions/{version.ID}/";

        #endregion

        /// <summary>
        /// Rejects ".", ".." and any name containing a slash or backslash, so each name stays a
        /// single folder.
        /// </summary>
        private static string? ToPathSegment(string? name) =>
            name == "." || name == ".." || name?.IndexOfAny(new[] { '/', '\\' }) >= 0
                ? throw new InvalidDataException($"'{name}' is not a valid path segment.")
                : name;
    }
}
