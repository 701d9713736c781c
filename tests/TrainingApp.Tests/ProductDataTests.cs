using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using Zallabex.TrainingApp.Authentication;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.Domain.Simulation;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Products against ContentServer: the installed content read back, the credentials, the offline state and incomplete data.</summary>
    [Collection("Engine")]
    public sealed class ProductDataTests : IDisposable
    {
        private readonly Backend _backend = new Backend();
        private readonly Catalogue<DeviceOverviewData, DeviceVersionData, Product, ProductVersion, InstallableProduct> _products;

        public ProductDataTests() => _products = Products(_backend);

        // The products catalogue on the backend, joined as MainInstaller joins it.
        internal static Catalogue<DeviceOverviewData, DeviceVersionData, Product, ProductVersion, InstallableProduct> Products(Backend b) =>
            new Catalogue<DeviceOverviewData, DeviceVersionData, Product, ProductVersion, InstallableProduct>(
                b, b.Remote, "devices", "devices.json", new ProductFactory(), new RemoteDeviceThumbnailPathResolver(),
                new LocalDeviceThumbnailPathResolver(), new RemoteDeviceVersionRepository(b.Remote, new Version(1, 0, 0), new DeviceRemoteLoaderRelativePathProcessor()),
                new ProductVersionFactory(), new InstallableProductFactory(), new CompositeInstallableProductFactory(), new InstallableProductPathResolver(),
                new DeviceVersionDownloadPathResolver(), null, new EntityAssetDownloadService<DeviceOverviewData, DeviceVersionData>(new CurrentAssetPlatformFilter()),
                new ProductAxesDownloadService(), new ProductFeaturesDownloadService(), new ProductHotspotDownloadService(),
                new ProductTranslationsDownloadService(), new EntityThumbnailDownloadService<DeviceOverviewData, DeviceVersionData>());

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void AnInstalledProductReadsBackItsAxesAndAssets()
        {
            Install("BiplaneX1");
            var product = new CurrentEntityService<InstallableProduct>();
            product.Select(Installed("BiplaneX1"));
            var paths = new InstallableProductPathResolver();

            var floor = Backend.Run(new ContentAxisRepository<InstallableProduct>(_backend.Local, product, paths).GetDeviceAxisSetup("floor")).Single();
            var assets = new AssetRepository<InstallableProduct>(product, paths, _backend.Local, new CurrentAssetPlatformFilter());

            Assert.Equal(new[] { "floor-arc", "floor-rotation", "floor-detector", "floor-x", "floor-z" },
                         floor.RotationAxes.Select(a => a.Key).Concat(floor.TranslationAxes.Select(a => a.Key)).Concat(floor.VirtualAxes.Select(a => a.Key)));
            Assert.True(File.Exists(assets.GetAbsoluteAssetPath("biplanex1")));
        }

        [Fact]
        public void TheAwsCredentialsAreLoadedFromTheServer()
        {
            var credentials = Backend.Run(new AWSCredentialService(_backend.Remote, "environmentKeys").GetAuthenticationKey()).Single();

            Assert.Equal("EXAMPLEACCESSKEYID", credentials.ACCESSKEYID);
        }

        [Fact]
        public void AnUnreachableServerGivesTheOfflineStateAndAFailedDownloadIsNotified()
        {
            var product = Installed("BiplaneX1");
            _backend.Dispose();

            Assert.Empty(Backend.Run(_products.Entities.GetAll()));
            Assert.Equal(ApplicationState.Offline, _backend.State.Current);
            Assert.Empty(Backend.Run(_products.Installation.Install(product)));
            Assert.IsType<NetworkErrorException>(_backend.Notified);
        }

        [Fact]
        public void AMissingFieldGivesIncompleteDataException()
        {
            var hotspots = Path.Combine(_backend.Data, "eg", "devices", "1", "versions", "11", "hotspots.json");
            File.WriteAllText(hotspots, File.ReadAllText(hotspots).Replace(@"""Image"": ""media/screen-panel.png"",", ""));

            Install("BiplaneX1");

            Assert.IsType<IncompleteDataException>(_backend.Notified);
            Assert.Equal("BiplaneX1 (1.0.0)", List()[0]);
        }

        private string[] List() => Backend.Run(_products.Entities.GetAll()).Select(e => e.ToString()).OrderBy(e => e).ToArray();

        private InstallableProduct Installed(string key) => Backend.Run(_products.Entities.GetAll()).Single(e => e.Key == key);

        private List<CurrentDownloadProgress> Install(string key)
        {
            var progress = new List<CurrentDownloadProgress>();
            Backend.Run(_products.Installation.Install(Installed(key)).Do(progress.Add));
            return progress;
        }
    }
}
