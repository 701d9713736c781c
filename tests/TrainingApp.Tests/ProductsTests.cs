using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zallabex.ALRAREL;
using ISelectableItem = Zallabex.TrainingApp.Domain.ISelectableItem;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.Host.Scenes;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Equipment;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Jobs 15 and 16 on the Products scene the host builds, loaded as ProductSectionState loads it beside a main context
    /// that binds what MainInstaller binds for it: the products catalogue on ContentServer (licences made current) and
    /// the installed content, the current product and training, back navigation, progress, and the secondary
    /// navigation, whose view this test stands in for.
    /// </summary>
    [Collection("Engine")]
    public sealed class ProductsTests : ISecondaryNavigationView, ISelectableItem, IDisposable
    {
        private readonly Backend _backend = new Backend();
        private readonly List<string> _navigation = new List<string>();
        private readonly DiContainer _main;
        private string _selected;

        public ProductsTests()
        {
            var devices = Path.Combine(_backend.Data, "eg", "devices.json");
            File.WriteAllText(devices, File.ReadAllText(devices).Replace("2020-01-01", DateTime.Today.ToString("yyyy-MM-dd")));
            var products = ProductDataTests.Products(_backend);
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ContractNames = new[] { MainScene.Name };
            var c = _main = context.Container;
            c.Bind<ICurrentEntityProvider<InstallableProduct>, IEntitySelector<InstallableProduct>>().To<CurrentEntityService<InstallableProduct>>().AsSingle();
            c.Bind<ICurrentEntityProvider<Training>, IEntitySelector<Training>>().To<CurrentEntityService<Training>>().AsSingle();
            c.Bind<IRepository<InstallableProduct>>().FromInstance(products.Entities);
            c.Bind<ILocalRepository<InstallableProduct>>().FromInstance(products.Entities);
            c.Bind<IEntityInstallationService>().FromInstance(products.Installation);
            c.Bind<IContentRemovalService<InstallableProduct>>().FromInstance(products.Removal);
            c.Bind<IRemoteLoaderRelativePathProcessor>().To<DeviceRemoteLoaderRelativePathProcessor>().AsSingle();
            c.Bind<ICacheContentHandler>().FromInstance(new CacheContentHandler(new CacheEntity(ScriptableObject.CreateInstance<CachedData>())));
            c.Bind<RemoteThumbnailPathRepository>().AsSingle();
            c.Bind<ISiteType>().To<SiteType>().AsSingle();
            c.Bind<Translations>().FromInstance(ScriptableObject.CreateInstance<Translations>());
            c.Bind<IDataLoader>().FromInstance(_backend.Local);
            c.Bind<IEntityPathResolver<InstallableProduct>>().To<InstallableProductPathResolver>().AsSingle();
            c.Bind<ISubRepository<InstallableProduct, Training>>().To<TrainingRepository>().AsSingle();
            c.Bind<IContentEntityService<InstallableProduct, Training>>().To<TrainingService>().AsSingle();
            c.Bind<IRepository<Training>>().To<CurrentProductTrainingRepository>().AsSingle();
            c.Bind<ISystemIntroductionModuleRepository>().To<SystemIntroductionModuleRepository>().AsSingle();
            c.Bind<IBackNavigationNotificationService, IBackNavigationRequestService>().To<BackNavigationService>().AsSingle();
            c.Bind<IProgressReporterService>().To<ProgressReportingService>().AsSingle();
            c.Bind<ISecondaryNavigationView>().FromInstance(this);
            c.Bind<SecondaryNavigationPresenter>().AsSingle();
            c.Bind<ISecondaryNavigationService>().To<SecondaryNavigationPresenter>().FromResolve();
            c.Bind<IAddressableSceneLoader>().To<AddressableSceneLoader>().AsSingle();
            c.Resolve<ZenjectSceneLoader>().LoadSceneAsync(ProductsScene.Name, LoadSceneMode.Additive);
        }

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void AnInstalledProductsTrainingLoadsItsSceneAndBackLeavesIt()
        {
            OpenBiplane();
            Assert.Equal(new[] { "Biplane X1" }, _navigation);
            Assert.NotNull(Shown<TrainingSelectionItemView>("Simulation"));
            Click(Shown<TrainingSelectionItemView>("System introduction").gameObject);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == SystemIntroductionScene.Name, 600));

            Assert.NotNull(Shown<SystemIntroductionModuleSelectionItem>("Overview"));
            Assert.Equal(new[] { "System introduction", "Simulation" }, _navigation.OrderByDescending(t => t));
            Assert.Equal("System introduction", _selected);

            Back();
            Assert.False(SceneManager.GetSceneByName(SystemIntroductionScene.Name).isLoaded);
            Assert.NotNull(Shown<TrainingSelectionItemView>("System introduction"));
            Back();
            Assert.NotNull(Shown<ProductSelectionItemView>("Biplane X1"));
        }

        [Fact]
        public void AModulesHotspotsLeadFromScreenToScreenAndBackLeavesTheModule()
        {
            OpenBiplane();
            Click(Shown<TrainingSelectionItemView>("System introduction").gameObject);

            Click(Shown<SystemIntroductionModuleSelectionItem>("Overview").gameObject);
            Assert.Equal(new[] { "Overview" }, _navigation);
            Assert.Equal(new[] { "ForwardNavigation (0.7, 0.4)", "Information (0.3, 0.6)" }, Hotspots());
            Click(Hotspot(HotspotType.ForwardNavigation));
            Assert.Equal(new[] { "BackwardNavigation (0.1, 0.1)", "Information (0.5, 0.5)" }, Hotspots());
            Click(Hotspot(HotspotType.BackwardNavigation));
            Assert.Equal(new[] { "ForwardNavigation (0.7, 0.4)", "Information (0.3, 0.6)" }, Hotspots());

            Back();
            Assert.False(Object.FindObjectOfType<HotspotScreensContainer>(true).gameObject.activeSelf);
            Assert.Equal(SystemIntroductionScene.Name, SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { "System introduction", "Simulation" }, _navigation.OrderByDescending(t => t));
        }

        // The biplane product downloaded from its list item and started.
        private static void OpenBiplane()
        {
            var biplane = Shown<ProductSelectionItemView>("Biplane X1");
            Click(Child(biplane, "DownloadButton"));
            Assert.True(Engine.RunUntil(() => Child(biplane, "StartButton").activeSelf, 3000));
            Click(Child(biplane, "StartButton"));
        }

        // The shown item whose title reads so, once listed.
        private static T Shown<T>(string title) where T : Component
        {
            T item = null;
            Assert.True(Engine.RunUntil(() => (item = Object.FindObjectsOfType<T>().FirstOrDefault(i =>
                i.gameObject.activeInHierarchy && i.GetComponentsInChildren<TMP_Text>().Any(t => t.text == title))) != null, 600), title);
            return item;
        }

        private static GameObject Child(Component item, string name) => item.transform.Find(name).gameObject;

        private static void Click(GameObject target)
        {
            Assert.True(PointerInput.Click(target), target.name);
            Engine.RunFrames(30);
        }

        private void Back()
        {
            _main.Resolve<IBackNavigationRequestService>().NavigateBack();
            Engine.RunFrames(60);
        }

        private static GameObject Hotspot(HotspotType type) =>
            Object.FindObjectsOfType<HotspotStyle>().Single(h => h.Type == type).gameObject;

        private static string[] Hotspots() => Object.FindObjectsOfType<HotspotStyle>()
            .Select(h => $"{h.Type} ({((RectTransform)h.transform).anchorMin.x}, {((RectTransform)h.transform).anchorMin.y})").OrderBy(h => h).ToArray();

        // The secondary navigation's view: the captions of its items, the one selected.
        public event Action NavigatingBack, RefreshButtonClick, Showing;

        public ISelectableItem AppendItem(IImmediateTranslations caption, Action action)
        {
            _navigation.Add(caption.GetText("en"));
            return this;
        }

        public void Select() => _selected = _navigation.Last();

        public void Clear() => _navigation.Clear();

        public void SetNavigationBackground(bool isActive) { }

        public void ShowRefreshButton(bool visible) { }

        public IObservable<Unit> FadeIn() => Observable.Empty<Unit>();

        public IObservable<Unit> FadeOut() => Observable.Empty<Unit>();

        public void Hide() { }

        public void Show() { }

        public void ShowView() { }
    }
}
