/*
 * Builds a ProductVersion from a product and its version record. App and content versions are read
 * through IVersionData, and 200 is used when the package size is zero or negative.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class ProductVersionFactory : IEntityVersionFactory<Product, DeviceVersionData, ProductVersion>
    {
        private const int FakePackageSize = 200;

        public ProductVersion Create(
            Product entity, DeviceVersionData data) =>
            new ProductVersion(entity, GetContentVersion(data), GetAppVersion(data),
                GetPackageSize(data), GetForceUpdateInfo(data));

        private static bool GetForceUpdateInfo([NotNull] DeviceVersionData data) => data.ForceUpdate;

        [NotNull]
        private static Version GetAppVersion([NotNull] IVersionData data) => data.AppVersion;

        [NotNull]
        private static Version GetContentVersion([NotNull] IVersionData data) => data.ContentVersion;

        private static int GetPackageSize([NotNull] DeviceVersionData data) => FakePackageSizeIfEmpty(data.PackageSize);

        /// <summary>
        /// For example, PackageSize 0 or -5 reports 200, while 1500 passes through unchanged.
        /// </summary>
        private static int FakePackageSizeIfEmpty(int packageSize) => packageSize <= 0 ? FakePackageSize : packageSize;
    }
}
