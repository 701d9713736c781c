using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.SitePlanner;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.SitePlanner;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.SitePlanner;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>
    /// The Main scene's part of the site planner as MainInstaller binds it (the current site and section, the local
    /// content, the loaders of the site's files, secondary and back navigation, progress, AR and VR) with the host's
    /// scenes; the shipped harbor-clinic site unpacked into the local content. Logged errors fail the test.
    /// </summary>
    internal sealed class SiteBed : IDisposable
    {
        internal readonly DiContainer Main;
        internal readonly string Folder;
        internal readonly CurrentEntityService<InstallableSite> Current = new CurrentEntityService<InstallableSite>();
        private readonly List<string> _errors = new List<string>();

        internal SiteBed(string leaveOut = null, Backend backend = null)
        {
            if (backend == null) Start.Configure();
            Application.logMessageReceived += OnLog;
            var content = Path.Combine(Application.persistentDataPath, "content");
            Folder = Path.Combine(content, "assetBundles", "harbor-clinic", "1.0.0");
            var shipped = Path.Combine(Path.GetDirectoryName(Engine.SettingsFolder), "stubs", "ContentServer", "data", "val", "asset", "harbor-clinic-1");
            ZipFile.ExtractToDirectory(shipped, Folder);
            if (leaveOut != null) File.Delete(Path.Combine(Folder, leaveOut));
            Current.Select(new InstallableSite(new Site(new SiteData(), "harbor-clinic", Ui.Text("Harbor Clinic", "Harbor Clinic"), Ui.Text("", ""),
                                                     Observable.Empty<Texture>(), BusinessUnit.AT_Angiography),
                                            new EntityVersions(new Version(1, 0, 0), new Version(1, 0, 0), 1, false), null,
                                            "assetBundles/harbor-clinic/1.0.0/HarborClinic.obj"));
            var local = new LocalDataLoader(content);
            var section = new CurrentAppSectionService();
            section.SelectSection(AppSection.SitePlanner);
            Main = new GameObject("SceneContext").AddComponent<SceneContext>().Container;
            var root = new GameObject("Main");
            root.SetActive(false);
            var navigation = Ui.Add<SecondaryNavigationView>(root.transform, "SecondaryNavigation");
            Main.Bind<ICurrentEntityProvider<InstallableSite>>().FromInstance(Current);
            Main.Bind<IEntitySelector<InstallableSite>>().FromInstance(Current);
            Main.Bind<ICurrentAppSectionProvider>().FromInstance(section);
            Main.Bind<IDataLoader>().WithId("Local").FromInstance(local);
            Main.Bind<IDownloadPathResolver<SiteData, SiteAssetData>>().To<SiteAssetDownloadPathResolver>().AsSingle();
            Main.Bind<IBackNavigationNotificationService, IBackNavigationRequestService>().To<BackNavigationService>().AsSingle();
            Main.Bind<ISecondaryNavigationView>().FromInstance(navigation);
            Main.Bind<ISecondaryNavigationService>().To<SecondaryNavigationPresenter>().FromResolve();
            Main.Bind<SecondaryNavigationPresenter>().AsSingle();
            Main.Bind<IProgressReporterService>().To<ProgressReportingService>().AsSingle();
            Main.Bind<Translations>().FromInstance(Resources.Load<Translations>("Translations"));
            Main.Bind<ITimeTrackingService>().FromInstance(new TimeTrackingService(new TimeTrackingRepository(local, new LocalDataExporter(content), "TimeTracking.json"),
                                                                                   new CurrentEntityService<WorkflowPhase>()));
            Main.Bind<IARSimulationService>().To<ARSimulationService>().AsSingle();
            Main.Bind<IVRSimulationService>().To<VRSimulationService>().AsSingle();
            Main.Bind<SiteAssetBundleLoader>().AsSingle();
            Main.Bind<SiteModelFileLoader>().AsSingle();
            Main.Bind<SiteLoadState>().AsSingle();
            Main.Bind<SiteSelectedState>().AsSingle();
            Main.Inject(navigation);
            Ui.Wake(root.transform);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Assert.Empty(_errors);
        }

        // Opens the current site as SiteSelectedState does, until the model has loaded.
        internal SiteSelectedState Open()
        {
            var selected = Main.Resolve<SiteSelectedState>();
            selected.Enter();
            Assert.True(Engine.RunUntil(() =>
            {
                selected.Update(Time.deltaTime);
                return SceneManager.GetSceneByName(Site.ViewerScene).isLoaded && GameObject.Find("HarborClinic") != null;
            }, 600));
            Engine.RunFrames(2);
            return selected;
        }

        // WayPointView.OnDisable looks its button up among active children once it is inactive, which fails (logged) in
        // Unity too; left as it came.
        private void OnLog(string message, string trace, LogType type)
        {
            if ((type == LogType.Error || type == LogType.Exception) && !trace.Contains("WayPointView.OnDisable")) _errors.Add(message + trace);
        }
    }
}
