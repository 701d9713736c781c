using System;
using System.IO;
using System.Linq;
using System.Text;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.SitePlanner;
using Zallabex.TrainingApp.Domain.SitePlanner;
using Zenject;
using UnityEngine;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Sites against ContentServer's VAL side: tokens, the catalogue, download and removal.</summary>
    [Collection("Engine")]
    public sealed class SiteDataTests : IDisposable
    {
        private readonly Backend _backend = new Backend();
        private readonly SiteType _siteType = new SiteType();
        private readonly ValSamplesTokenProvider _samples;

        public SiteDataTests()
        {
            _siteType.SetSiteType(SitePlannerContext.SampleSites);
            _samples = new ValSamplesTokenProvider(new RemoteConnection(new Uri(_backend.Url, "val/")), _backend.State, "{}", "user@example.com");
        }

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void SitesAreListedDownloadedAndRemoved()
        {
            var tokens = new ValTokens(_siteType, new IValTokenProvider[] { _samples });
            tokens.RequestValTokenForPublicToken();
            Assert.True(Engine.RunUntil(_samples.IsTokenAvailable, 600));
            var val = new RemoteDataLoader(new ValAuthenticatedRemoteConnection(new RemoteConnection(new Uri(_backend.Url, "val/")), tokens, "user@example.com"),
                                           _backend.State);
            var container = new DiContainer();
            container.BindInstance<ISiteCustomMetaDataHandler>(new SiteCustomMetaDataHandler(_siteType));
            var sites = new Catalogue<SiteData, SiteAssetData, Site, SiteAsset, InstallableSite>(_backend, val, "assetBundles", "assetBundles.json",
                container.Instantiate<SiteFactory>(), new RemoteSiteThumbnailPathResolver(), new LocalSiteThumbnailPathResolver(),
                new RemoteSiteVersionRepository(val, new Version(1, 0, 0)), new SiteAssetFactory(), new InstallableSiteFactory(),
                new CompositeInstallableSiteFactory(), new InstallableSitePathResolver(), new SiteAssetDownloadPathResolver(),
                new SiteplannerRelativePathProcessor(_siteType), new ValEntityAssetDownloadService<SiteData, SiteAssetData>(),
                new EntityThumbnailDownloadService<SiteData, SiteAssetData>());
            string[] List() => Backend.Run(sites.Entities.GetAllFromVAL()).Select(e => e.ToString()).OrderBy(e => e).ToArray();
            Assert.Equal(new[] { "harbor-clinic (1.0.0)", "lakeside-hospital (1.0.0)" }, List());

            Backend.Run(sites.Installation.Install(Backend.Run(sites.Entities.GetAllFromVAL()).Single(s => s.Key == "harbor-clinic")));

            var installed = Backend.Run(sites.Entities.GetAllFromLocal()).Single();
            Assert.Equal(("harbor-clinic 1.0.0 (1.0.0)", BusinessUnit.AT_Angiography), (installed.ToString(), installed.ContentBusinessCategory));
            Assert.Equal("assetBundles/harbor-clinic/1.0.0/HarborClinic.obj", installed.ModelPath);
            var folder = Path.Combine(_backend.Content, "assetBundles", "harbor-clinic", "1.0.0");
            Assert.Equal(new[] { "harbor-clinic.png", "HarborClinic.obj", "HarborClinic.pdf", "HarborClinic.site", "models.zip" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(_backend.Content, "SampleSite_assetBundles.json")));

            Backend.Run(sites.Removal.Remove(installed));

            Assert.Empty(Backend.Run(sites.Entities.GetAllFromLocal()));
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void ValTokensAreFetchedAndRefreshedWhenExpired()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var file = Path.Combine(folder, "val", "refreshToken");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var expired = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{{\"exp\":{DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60}}}"));
            File.WriteAllText(file, $"{{\"token\":\"e30.{expired}.\"}}");
            var customer = new ValTokenProvider(new LocalDataLoader(folder));
            var tokens = new ValTokens(_siteType, new IValTokenProvider[] { customer, _samples });

            tokens.RequestValTokenForAllTokenTypes();
            Assert.True(Engine.RunUntil(() => customer.IsTokenAvailable() && _samples.IsTokenAvailable(), 600));
            Assert.Equal((true, false), (customer.IsTokenExpired(), _samples.IsTokenExpired()));
            File.WriteAllText(file, $"{{\"token\":\"{_samples.GetAccessToken()}\"}}");
            tokens.RequestValTokenForAllTokenTypes();

            Assert.False(customer.IsTokenExpired());
            Assert.Same(_samples, tokens.GetValTokenProviderForCurrentSiteplannerType());
            _siteType.SetSiteType(SitePlannerContext.CustomerArea);
            Assert.Same(customer, tokens.GetValTokenProviderForCurrentSiteplannerType());
            Assert.Equal(new[] { "harbor-clinic", "lakeside-hospital" },
                         Backend.Run(((IAssignedSites)new AssignedSitesService(_backend.Remote, "val/getAssignedSites")).GetAssigedSites()).Single());
        }
    }
}
