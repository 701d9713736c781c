/*
 * Builds a device thumbnail's local relative path by placing the description's thumbnail path
 * under a folder named after the device.
 */
using System.IO;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class LocalDeviceThumbnailPathResolver : IEntityPathResolver<DeviceOverviewData>
    {
        #region IEntityPathResolver[DeviceOverviewData]

        public string ResolveRelativePath(DeviceOverviewData entity)
        {
            return ResolveRelativePath(entity, entity.GetThumbnailPath());
        }

        [NotNull]
        private static string GetDeviceName([NotNull] DeviceOverviewData device) =>
            device.Name ?? throw new IncompleteDataException(device.ID, "Name");

        /// <summary>
        /// For example, device "Bike" with thumbnail "thumb.png" gives "devices/Bike/thumb.png".
        /// The device name must be a single path segment, while the thumbnail path is used as
        /// given.
        /// </summary>
        [NotNull]
        private static string ResolveRelativePath([NotNull] DeviceOverviewData device, [NotNull] string thumbnailPath) =>
            $"devices/{ToPathSegment(GetDeviceName(device))}/{thumbnailPath}";

        private static string? ToPathSegment(string? name) =>
            name == "." || name == ".." || name?.IndexOfAny(new[] { '/', '\\' }) >= 0
                ? throw new InvalidDataException($"'{name}' is not a valid path segment.")
                : name;

        #endregion
    }
}
