/*
 * Turns a device record into a domain Product. It requires a name and a description holding a
 * localized name and description text, and it attaches the configuration, the license and the
 * thumbnail observable from the repository.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class ProductFactory : IContentEntityFactory<DeviceOverviewData, Product>
    {
        public Product Create(
            DeviceOverviewData data, EntityWithThumbnailsRepository<DeviceOverviewData> repository)
        {
            // Each required field that is missing throws IncompleteDataException naming the device
            // and the field. DeviceConfiguration and LicenseInformation are passed on without a
            // check.
            var deviceDescription = data.DeviceDescription 
                ?? throw new IncompleteDataException(data.Name, "DeviceDescription");
            return new Product(data, data.Name ?? throw new IncompleteDataException(data.ID, "Name"),                    
                data.DeviceConfiguration, deviceDescription.Name?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(data.Name, "Name"),
                LoadDescription(data, deviceDescription), repository.GetThumbnail(data), license: data.LicenseInformation);
        }

        [NotNull]
        private static IImmediateTranslations LoadDescription([NotNull] DeviceOverviewData device, [NotNull] DeviceDescriptionData description)
           => description.Description?.ConvertToTranslationData()?.ToTranslation() ??
              throw new IncompleteDataException(device.Name, "Description");
    }
}
