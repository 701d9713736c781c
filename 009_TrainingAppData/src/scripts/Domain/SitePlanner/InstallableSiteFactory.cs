/*
 * Builds an installable site from a site and its asset description. The available version, package
 * size and update flag come from the assets. The installed version equals the available version
 * only for a Local source, and is null for any other source.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.SitePlanner
{
    public sealed class InstallableSiteFactory : IInstallableEntityFactory<Site, SiteAsset, InstallableSite>
    {
        public InstallableSite Create([NotNull] Site entity, [NotNull] SiteAsset assets, SourceLocationType location)
        {
            return new InstallableSite(entity, BuildVersions(assets, location), entity.Thumbnail, assets.ModelPath);
        }

        [NotNull]
        private static EntityVersions BuildVersions([NotNull] SiteAsset assets, SourceLocationType location)
        {
            return new EntityVersions(assets.Version, GetInstalledVersion(assets, location), assets.PackageSize, assets.ForceUpdate);
        }

        [CanBeNull]
        private static Version GetInstalledVersion([NotNull] SiteAsset assets, SourceLocationType location)
        {
            // For example, a Local source with asset version 2.1 gives installed 2.1, and any
            // other location gives null.
            return location == SourceLocationType.Local ? assets.Version : null;
        }
    }
}
