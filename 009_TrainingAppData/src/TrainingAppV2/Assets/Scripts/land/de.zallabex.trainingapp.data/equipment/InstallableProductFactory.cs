/*
 * Wraps a product and its version record into an InstallableProduct. The installed version equals
 * the given version only for a local source and is null otherwise, so a remote source reports
 * nothing installed.
 */
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class InstallableProductFactory : IInstallableEntityFactory<Product, ProductVersion, InstallableProduct>
    {
        public InstallableProduct Create(Product entity, ProductVersion versions, SourceLocationType location) =>
            new InstallableProduct(entity, new EntityVersions(versions.Version, location == SourceLocationType.Local ? versions.Version : null,
                                                              versions.PackageSize, versions.ForceUpdate));
    }
}
