using System;
using System.IO;
using System.Linq;
using Paroxe.PdfRenderer;
using TriLibCore.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.SitePlanner;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.SitePlanner;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.SitePlanner;
using Zenject;
using Xunit;
using Object = UnityEngine.Object;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Jobs 28-32: the host's SitePlanner scene over ContentServer's sites; the harbor-clinic site opened in the host's
    /// SiteViewer scene as SiteSelectedState opens it.
    /// </summary>
    [Collection("Engine")]
    public sealed class SitePlannerTests
    {
        [Fact]
        public void TheContextAndTheSampleCategoryChooseTheSitesListedWithThePublicToken()
        {
            using var backend = new Backend();
            using var bed = new SiteBed(backend: backend);
            var siteType = new SiteType();
            var val = new RemoteConnection(new Uri(backend.Url, "val/"));
            var samples = new ValSamplesTokenProvider(val, backend.State, "{}", "user@example.com");
            var tokens = new ValTokens(siteType, new IValTokenProvider[] { new ValTokenProvider(backend.Remote), samples });
            var remote = new RemoteDataLoader(new ValAuthenticatedRemoteConnection(val, tokens, "user@example.com"), backend.State);
            var main = bed.Main;
            main.Bind<ISiteCustomMetaDataHandler>().FromInstance(new SiteCustomMetaDataHandler(siteType));
            var sites = new Catalogue<SiteData, SiteAssetData, Site, SiteAsset, InstallableSite>(backend, remote, "assetBundles", "assetBundles.json",
                main.Instantiate<SiteFactory>(), new RemoteSiteThumbnailPathResolver(), new LocalSiteThumbnailPathResolver(),
                new RemoteSiteVersionRepository(remote, new Version(1, 0, 0)), new SiteAssetFactory(), new InstallableSiteFactory(),
                new CompositeInstallableSiteFactory(), new InstallableSitePathResolver(), new SiteAssetDownloadPathResolver(),
                new SiteplannerRelativePathProcessor(siteType), new ValEntityAssetDownloadService<SiteData, SiteAssetData>());
            main.Bind<ISessionProvider>().FromInstance(Start.Provider());
            main.Bind<IPersistentUserStorage>().FromInstance(new PersistentUserStorage());
            main.Bind<ISiteType>().FromInstance(siteType);
            main.Bind<IValTokens>().FromInstance(tokens);
            main.Bind<IAssignedSites>().FromInstance(new AssignedSitesService(backend.Remote, "val/getAssignedSites"));
            main.Bind<ISiteplannerEntityService<InstallableSite>>().FromInstance(sites.Entities);
            main.Bind<ILocalRepository<InstallableSite>>().FromInstance(sites.Entities);
            main.Bind<IContentRemovalService<InstallableSite>>().FromInstance(sites.Removal);
            main.Bind<IEntityInstallationService>().FromInstance(sites.Installation);
            main.Bind<IApplicationStateProvider>().FromInstance(backend.State);
            main.Bind<ICacheContentHandler>().FromInstance(new CacheContentHandler(new CacheEntity(ScriptableObject.CreateInstance<CachedData>())));
            main.Bind<RemoteThumbnailPathRepository>().AsSingle();
            SceneContext.ParentContainers = new[] { main };
            SceneManager.LoadScene("SitePlanner", LoadSceneMode.Additive);
            Assert.True(Engine.RunUntil(samples.IsTokenAvailable, 600));
            var restricted = (Find<Button>("CustomerArea").interactable, Find<Text>("CustomerAreaDescription").text);

            Assert.True(PointerInput.Click(Find<Button>("SampleSites").gameObject));
            Engine.RunFor(0.5f);
            Assert.True(PointerInput.Click(Find<SitePlannerSamplesCategoryView>("AT_Angiography").LaunchButton.gameObject));
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<SiteSelectionItemView>().Length == 1 && !Find<RectTransform>("Spinner").gameObject.activeSelf, 600));
            Engine.RunFor(1f);

            Assert.Equal((false, "No Bookmarks found. \nContact: siteplanner.team@contact.example"), restricted);
            Assert.Equal((SitePlannerContext.SampleSites, BusinessUnit.AT_Angiography), (siteType.GetSiteType(), siteType.GetSiteBusinessCategoryType()));
            Assert.Equal(new[] { "Harbor Clinic" }, Object.FindObjectsOfType<SiteSelectionItemView>().Select(i => i.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
        }

        private static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        [Fact]
        public void TheModelIsPlacedWithTheSiteFilesPivotAtTheLookAtPointAndTheWaypointsAreRead()
        {
            using var bed = new SiteBed();
            bed.Open();

            var bounds = GameObject.Find("HarborClinic").CalculateBounds();
            var waypoints = Object.FindObjectsOfType<WayPointView>().Select(w => $"{w.transform.position} {Mathf.Round(w.transform.eulerAngles.y)}").OrderBy(w => w);

            Assert.Equal((new Vector3(-10f, -1.5f, -8f), new Vector3(0f, 1.5f, 0f)), (bounds.min, bounds.max));
            Assert.Equal(new[] { "(-0.50, 0.10, -4.00) 270", "(-9.00, 0.10, -1.00) 90" }, waypoints);
        }

        [Fact]
        public void EachPdfOfTheSiteGetsATabThatShowsItInTheViewer()
        {
            using var bed = new SiteBed();
            bed.Open();
            var tab = Find<PDFToggleButtonItemView>("PDFToggleButtonItem(Clone)");
            var viewer = Find<PDFViewer>("PDFViewer");

            Assert.Equal("HarborClinic", tab.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.True(PointerInput.Click(tab.gameObject));
            Assert.True(viewer.gameObject.activeSelf && viewer.Document.GetPageCount() == 1);
            Assert.Equal(Path.Combine(bed.Folder, "HarborClinic.pdf"), viewer.FilePath);
            Assert.True(PointerInput.Click(Find<Button>("PdfCloseButton").gameObject));
            Assert.False(viewer.gameObject.activeSelf || viewer.IsLoaded);
        }

        [Fact]
        public void ASiteWithoutPdfHasItsPdfTabDisabled()
        {
            using var bed = new SiteBed("HarborClinic.pdf");
            bed.Open();

            Assert.Empty(Object.FindObjectsOfType<PDFToggleButtonItemView>());
            Assert.False(Find<Toggle>("PdfTabButton").enabled);
        }

        [Fact]
        public void TheCameraOrbitsZoomsAndPansWithinItsLimitsAndFliesToAWaypointAndBack()
        {
            using var bed = new SiteBed();
            bed.Open();
            var camera = GameObject.Find("SimulationCamera").transform;
            var pivot = camera.parent;
            var centre = new Vector2(700f, 540f);
            Engine.SetMouse(centre, false);
            Engine.RunFor(2.5f);
            void Drive(string axis, float value, bool left = false, bool right = false)
            {
                Engine.SetMouse(centre, left, right);
                Engine.SetAxis(axis, value);
                Engine.RunFrames(20);
                Engine.SetAxis(axis, 0f);
                Engine.SetMouse(centre, false);
            }

            Drive("Mouse Y", -10f, left: true);
            var highest = pivot.eulerAngles.x;
            Drive("Mouse Y", 10f, left: true);
            var lowest = pivot.eulerAngles.x;
            Drive("Mouse ScrollWheel", 5f);
            var nearest = camera.localPosition.z;
            Drive("Mouse ScrollWheel", -5f);
            var farthest = camera.localPosition.z;
            var start = pivot.position;
            Drive("Mouse X", 1f, right: true);
            var panned = pivot.position - start;
            var site = pivot.position;
            var entrance = Object.FindObjectsOfType<WayPointView>().Single(w => w.transform.position.x > -1f).transform;
            Assert.True(PointerInput.Click(entrance.GetComponentInChildren<Button>().gameObject));
            Engine.RunFor(1.5f);
            var atWaypoint = (pivot.position.ToString(), camera.GetComponent<Camera>().fieldOfView);
            bed.Main.Resolve<IBackNavigationRequestService>().NavigateBack();
            Engine.RunFor(1.5f);

            Assert.Equal(("80.0", "5.0"), (highest.ToString("F1"), lowest.ToString("F1")));
            Assert.Equal(("-3.51", "-35.09"), (nearest.ToString("F2"), farthest.ToString("F2")));
            Assert.Equal(-20f, Vector3.Dot(panned, pivot.right), 3);
            Assert.Equal((entrance.position.ToString(), 70f), atWaypoint);
            Assert.Equal((site.ToString(), 40f), (pivot.position.ToString(), camera.GetComponent<Camera>().fieldOfView));
        }

        [Fact]
        public void TurningArOnPlacesTheSiteOnTheFirstDetectedPlaneAndTurningItOffPutsItBack()
        {
            using var bed = new SiteBed();
            bed.Open();
            var site = GameObject.Find("Site");
            var planes = Find<ARPlaneManager>("ARSessionOrigin");
            var toggle = Find<Toggle>("ARToggle").gameObject;

            Assert.True(PointerInput.Click(toggle));
            var hidden = !site.activeSelf;
            var first = planes.AddDetectedPlane(new Vector3(1f, -1f, 2f), Quaternion.Euler(0f, 30f, 0f), new Vector2(4f, 4f));
            planes.AddDetectedPlane(new Vector3(-3f, -1f, 0f), Quaternion.identity, new Vector2(4f, 4f));
            Engine.RunFrame();
            var placed = (site.activeSelf, site.transform.position.ToString(), site.transform.eulerAngles.ToString());
            var submit = Find<Button>("SubmitPosition").interactable;
            Assert.True(PointerInput.Click(toggle));

            Assert.True(hidden && submit);
            Assert.Equal((true, first.transform.position.ToString(), first.transform.eulerAngles.ToString()), placed);
            Assert.Equal((true, Vector3.zero), (site.activeSelf, site.transform.position));
        }
    }
}
