/*
 * Extracts a device's thumbnail path. It throws IncompleteDataException naming the device when its
 * description is missing, or naming the description ID when the thumbnail is missing.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// Boilerplate avoiders for errors and null checks.
    /// </summary>
    internal static class ExtensionsForDeviceOverviewData
    {
        [NotNull]
        internal static string GetThumbnailPath([NotNull] this DeviceOverviewData device) => 
            GetThumbnailPath(device.DeviceDescription ?? throw new IncompleteDataException(device.Name, "DeviceDescription"));
        
        [NotNull]
        private static string GetThumbnailPath([NotNull] DeviceDescriptionData description) =>
            description.Thumbnail ?? throw new IncompleteDataException(description.ID, "Thumbnail");
    }
}
