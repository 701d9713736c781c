/*
 * Turns a site entity and one of its asset records into a domain SiteAsset. Versions and the
 * force-update flag come from the record's IVersionData view. The package size becomes 200 when it
 * is not positive, and the model path is built under the entity key and version folder.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class SiteAssetFactory
        : IEntityVersionFactory<Domain.SitePlanner.Site, SiteAssetData, Domain.SitePlanner.SiteAsset>
    {
        private const int FakePackageSize = 200;

        public Domain.SitePlanner.SiteAsset Create(
            Domain.SitePlanner.Site entity,
            SiteAssetData data) =>
            new Domain.SitePlanner.SiteAsset(entity,
                GetContentVersion(data),
                GetAppVersion(data),
                GetPackageSize(data),
                GetRelativeModelPath(entity, data),
                GetForceUpdateInfo(data));

        private static bool GetForceUpdateInfo(SiteAssetData data) 
            => ((Domain.IVersionData) data).ForceUpdate;

        private string GetRelativeModelPath(Domain.SitePlanner.Site entity, SiteAssetData data)
        {
            // Splits on backslashes and keeps the last segment, so "models\site\a.bundle" becomes
            // "a.bundle". A path with no backslash is kept whole.
            var filePath = data.FilePath.Split('\\').LastOrDefault();
            // Key "k" with VersionNo "3" gives "assetBundles/k/3.0.0/a.bundle". This matches the
            // folder from SiteAssetDownloadPathResolver when the key equals the site's _id.
            return $"assetBundles/{entity.Key}/{data.VersionNo}.0.0/{filePath}";
        }

        [NotNull]
        private static Version GetAppVersion([NotNull] Domain.IVersionData data) =>
            data.AppVersion;

        [NotNull]
        private static Version GetContentVersion([NotNull] Domain.IVersionData data) =>
            data.ContentVersion;

        private static int GetPackageSize([NotNull] SiteAssetData data) =>
            FakePackageSizeIfEmpty(((Domain.IVersionData) data).PackageSize);

        private static int FakePackageSizeIfEmpty(int packageSize) =>
            packageSize <= 0 ? FakePackageSize : packageSize;
    }
}
