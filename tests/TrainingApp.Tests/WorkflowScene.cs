using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Host.Scenes;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Feedback;
using Zallabex.TrainingApp.UI.Workflows;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace TrainingApp.Tests
{
    /// <summary>
    /// The Workflows scene as the host builds it, loaded as the child of a container that binds what the Main scene's
    /// MainInstaller binds for it, on the bed's in-memory data, beside the Main scene's parts it takes (messages, the
    /// continue-or-restart question, the assessment summary, the feedback dialog); in place of the shell's parts: the secondary navigation
    /// view, the notifications display, the list's installation and removal, the feedback check and submission, the
    /// completion store. Logged errors fail the test.
    /// </summary>
    internal sealed class WorkflowScene : IDisposable, INotificationsDisplay, IWorkflowOverviewRepository, IRepository<FeedbackRating>,
        IFeedbackCheckService, IFeedbackSubmitService, IWorkflowCompletionService, IAddressableSceneLoader, IEntityInstallationService,
        IContentRemovalService<InstallableWorkflow>, IRepository<InstallableWorkflow>, ILocalRepository<InstallableWorkflow>
    {
        // a 10 s video the step plays from 2 s to 6 s
        internal static readonly string Video = Path.Combine(Path.GetTempPath(), "workflow-step.mp4");
        internal readonly WorkflowBed Bed;
        internal readonly List<Notification> Notifications = new List<Notification>();
        internal readonly List<string> Feedback = new List<string>();
        private readonly List<string> _errors = new List<string>();

        /// <summary>Phases of steps of sub-steps, named by their kind: image (with a hotspot and instructions), video, simulation.</summary>
        internal WorkflowScene(params string[][][] phases)
        {
            Start.Configure();
            File.WriteAllBytes(Video, new byte[1]);
            AVProVideoHost.Register(Path.GetFileName(Video), 10);
            Application.logMessageReceived += OnLog;
            Bed = new WorkflowBed(SubStep, Main, phases);
            Engine.RegisterSceneBuilder(MainScene.Name, _ =>
            {
                new GameObject("SceneContext").AddComponent<SceneContext>();
                MainScene.Workflows(new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform);
            });
            foreach (var scene in new[] { MainScene.Name, WorkflowsScene.Name })
            {
                SceneContext.ParentContainers = new[] { Bed.Container };
                SceneManager.LoadScene(scene, LoadSceneMode.Additive);
                Engine.RunFrames(2);
            }
        }

        /// <summary>The workflow chosen from the list, for the given table types.</summary>
        internal void Select(params string[] tables)
        {
            Bed.Workflow.Entity.DeviceConfiguration.tableType = tables;
            Resolve<IEntitySelector<InstallableWorkflow>>().Select(Bed.Workflow);
            Engine.RunFor(0.5f);
        }

        private static WorkflowSubStep SubStep(string key)
        {
            var none = new WorkflowHotspotBase[0];
            var (layout, interaction, assets) = key.TrimEnd('1', '2', '3') switch
            {
                "image" => ("image-instructions", WorkflowInteraction.Hotspot, new WorkflowAssetBase[]
                {
                    new WorkflowImageAsset("image", Observable.Return(new Texture2D(200, 100)), false,
                                           new[] { new WorkflowHotspotFrame(new Vector2(100, 50), new Vector2(20, 20), true, WorkflowBed.Text("Handle")) }),
                    new WorkflowInstructionsAsset("instructions", none, new[] { WorkflowBed.Text("Grip it."), WorkflowBed.Text("Pull it.") }, "",
                                                  InstructionListType.Numeric, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(0.2))
                }),
                "video" => ("video", WorkflowInteraction.Scrubber, new WorkflowAssetBase[]
                    { new WorkflowVideoAsset("video", Video, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(6), none, true) }),
                _ => ("simulation", WorkflowInteraction.Simulation, new WorkflowAssetBase[] { new WorkflowSimulationAsset("simulation", "MainCamera", none) })
            };
            return new WorkflowSubStep(key, WorkflowBed.Text(key + " instructions"), layout, true, WorkflowBed.Text(key + "?"), assets, interaction, null);
        }

        internal T Resolve<T>() => Bed.Resolve<T>();

        internal static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        // A tap on the (active) object, then time for what it started.
        internal static void Click(string name) => Click(Object.FindObjectsOfType<Transform>().First(t => t.name == name));

        internal static void Click(Component target)
        {
            Assert.True(PointerInput.Click(target.gameObject), target.name);
            Engine.RunFor(0.5f);
        }

        internal static bool Active(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

        // Whether an active label shows the text.
        internal static bool Shows(string text) =>
            Object.FindObjectsOfType<TMP_Text>().Any(t => t.text == text) || Object.FindObjectsOfType<Text>().Any(t => t.text == text);

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Assert.Empty(_errors);
        }

        // MainInstaller's workflow lines; the data and the shell's parts are the bed's and this scene's.
        private void Main(DiContainer c)
        {
            c.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().To<SelectingStepRepository>().AsSingle();
            c.Bind<IWorkflowSubStepFilter>().To<AssessmentSubStepFilter>().WhenInjectedInto<FilteringStepRepository>();
            c.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().FromResolve("Workflow").WhenInjectedInto<FilteringStepRepository>();
            c.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().WithId("Assessment").To<FilteringStepRepository>().AsSingle();
            c.Bind<IContentEntityService<InstallableWorkflow, WorkflowPhase>>().To<WorkflowPhaseService>().AsSingle();
            c.BindInstance<IWorkflowOverviewRepository>(this);
            c.Bind<IBackNavigationNotificationService, IBackNavigationRequestService>().To<BackNavigationService>().AsSingle();
            c.Bind<CurrentDeviceConfiguration>().AsSingle();
            c.Bind<IConfigurationService>().To<ConfigurationService>().AsSingle();
            c.Bind<IARSimulationService>().To<ARSimulationService>().AsSingle();
            c.BindInstance(Resources.Load<Translations>("Translations"));

            c.Bind<IWorkflowSubStepNavigationControlService>().To<WorkflowSubStepNavigationControlService>().FromResolve()
             .WhenInjectedInto<AssessmentSimulationNavigationControlService>();
            c.Bind<AssessmentSummaryNavigationControlService>().AsSingle();
            c.Bind<IWorkflowSubStepNavigationControlService>().To<AssessmentSummaryNavigationControlService>().FromResolve();
            c.Bind<WorkflowSimulationNavigationInformationService>().FromComponentsInHierarchy().AsSingle();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<CompositeWorkflowSubStepNavigationInformationService>().FromResolve()
             .WhenInjectedInto<AssessmentSimulationNavigationInformationService>();
            c.Bind<AssessmentSimulationNavigationInformationService>().AsSingle();
            c.Bind<AssessmentSimulationNavigationControlService>().AsSingle();
            c.Bind<IWorkflowSubStepNavigationControlService>().To<AssessmentSimulationNavigationControlService>().FromResolve()
             .WhenInjectedInto<AssessmentSummaryNavigationControlService>();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<WorkflowSubStepNavigationControlService>().FromResolve()
             .WhenInjectedInto<CompositeWorkflowSubStepNavigationInformationService>();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<CompositeWorkflowSubStepNavigationInformationService>().FromResolve()
             .WhenInjectedInto<WorkflowSimulationNavigationInformationService>();
            c.Bind<CompositeWorkflowSubStepNavigationInformationService>().AsSingle();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<SwitchingSimulationNavigationInformationService>()
             .WhenInjectedInto<AssessmentSummaryNavigationInformationService>();
            c.Bind<AssessmentSummaryNavigationInformationService>().AsSingle();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<AssessmentSummaryNavigationInformationService>().FromResolve()
             .WhenInjectedInto<WorkflowSubStepNavigationPresenterFactory>();
            c.Bind<WorkflowSubStepInteractiveNavigationControlService>().AsSingle();
            c.Bind<IWorkflowSubStepNavigationInformationService>().To<WorkflowSubStepInteractiveNavigationControlService>().FromResolve()
             .WhenInjectedInto<CompositeWorkflowSubStepNavigationInformationService>();
            c.Bind<IWorkflowSubStepInteractionReceiver>().To<WorkflowSubStepInteractiveNavigationControlService>().FromResolve()
             .WhenInjectedInto<WorkflowSubStepHotspotAutoNavigationService>();
            c.Bind<RandomHotspotSelectionService>().AsSingle().WithArguments(new System.Random());
            c.Bind<WorkflowSubStepHotspotAutoNavigationService>().AsSingle();
            c.Bind<ICurrentEntityProvider<WorkflowSubStep>>().WithId("Assessment").To<RandomHotspotSelectionService>().FromResolve();
            c.Bind<ICurrentEntityProvider<WorkflowSubStep>>().To<AssessmentSubStepProvider>().WhenInjectedInto<RandomHotspotSelectionService>();
            c.Bind<IWorkflowSubStepInteractionReceiver>().To<WorkflowSubStepHotspotAutoNavigationService>().FromResolve()
             .WhenInjectedInto(typeof(AssessmentHotspotInteractionReceiver), typeof(WorkflowHotspotInteractionReceiver));
            c.Bind<AssessmentHotspotInteractionReceiver>().AsSingle();
            c.Bind<WorkflowHotspotInteractionReceiver>().AsSingle();
            c.Bind<IWorkflowSubStepInteractionReceiver>().To<SwitchingHotspotInteractionReceiver>().AsSingle();
            c.Bind<IWorkflowStepProgressService>().To<WorkflowStepProgressService>().AsSingle();
            c.Bind<ICurrentEntityProvider<WorkflowSubStep>>().WithId("Workflow").To<CurrentEntityService<WorkflowSubStep>>().FromResolve();
            c.Bind<ICurrentEntityProvider<WorkflowSubStep>>().FromResolve("Workflow").WhenInjectedInto<AssessmentSubStepProvider>();
            c.Bind<ICurrentEntityProvider<WorkflowSubStep>>().To<SwitchingSubStepProvider>().AsSingle();
            c.Bind<IObservable<WorkflowSubStep>>().FromResolveGetter<ICurrentEntityProvider<WorkflowSubStep>>(p =>
            {
                var subSteps = new Subject<WorkflowSubStep>();
                p.Changed += subSteps.OnNext;
                return subSteps;
            }).AsSingle();
            c.Bind<ICurrentEntityProvider<WorkflowSubStepSimulationSetup>>().To<CurrentWorkflowSubStepSimulationSetupProvider>().AsSingle();
            c.Bind<ICurrentEntityProvider<InstallableProduct>>().To<CurrentEntityService<InstallableProduct>>().AsSingle();
            c.Bind<AxisTargetStateListener>().WhenInjectedInto<ProductDependentAxisTargetStateListener>();
            c.Bind<IAxisTargetStateProvider, IAxisTargetStateListener>().To<ProductDependentAxisTargetStateListener>().AsSingle();

            c.Bind<AssessmentNotificationMessages>().FromComponentInHierarchy().AsSingle();
            c.Bind<IAssessmentNotificationService>().To<AssessmentNotificationService>().AsSingle();
            c.Bind<IAssessmentNotificationEmitter>().To<AssessmentNotificationEmitter>().AsSingle();
            c.BindInstance<INotificationsDisplay>(this);
            c.Bind<AssessmentInstructionMessages>().FromComponentInHierarchy().AsSingle();
            c.Bind<IAssessmentSummaryView>().To<AssessmentSummaryView>().FromComponentInHierarchy().AsSingle();
            c.Bind<AssessmentSummaryPresenter>().AsSingle();
            c.Bind<IUserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption>,
                   IUserRequestNotificationService<AssessmentSummaryRequest, AssessmentSummaryOption>>()
             .To<UserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption>>().AsSingle();
            c.Bind<SecondaryNavigationForPhaseSelection>().AsSingle();
            c.Bind<ICompositeInteractionReceiver>().To<CompositeInteractionReceiver>().AsSingle();
            c.Bind<FakeFootPedalController>().AsSingle();
            c.Bind<IHotspotHoldReceiver>().To<FakeFootPedalController>().FromResolve();
            c.Bind<HotspotTextResolver>().AsSingle();
            c.Bind<IWorkflowProgressView>().To<WorkflowProgressView>().FromComponentsInHierarchy().AsSingle();
            c.Bind<WorkflowProgressPresenter>().AsSingle();
            c.Bind<WorkflowSimulationService>().AsSingle();
            c.BindInstance<IAddressableSceneLoader>(this);
            c.BindInstance<IWorkflowCompletionService>(this);

            var shell = new GameObject("Main");
            shell.SetActive(false);
            var node = new GameObject("SecondaryNavigation", typeof(RectTransform));
            node.transform.SetParent(shell.transform);
            var navigation = node.AddComponent<SecondaryNavigationView>();
            Engine.FillSerializedFields(navigation.gameObject);
            var item = Ui.Prefab<SelectableItemView>();
            Ui.Set(item, "_caption", Ui.Add<ImmediateLocalizedText>(item.transform, "Caption", typeof(TextMeshProTextAdapter)));
            Ui.Set(node.GetComponent<SimpleSubMenu>(), "_template", item);
            shell.SetActive(true);
            c.BindInstance<ISecondaryNavigationView>(navigation);
            c.Bind<SecondaryNavigationPresenter>().AsSingle();
            c.Bind<ISecondaryNavigationService>().To<SecondaryNavigationPresenter>().FromResolve();

            c.Bind<FeedbackHandlingService>().AsSingle();
            c.Bind<IFeedbackSubmitService>().FromInstance(this).WhenInjectedInto<FeedbackHandlingService>();
            c.Bind<IFeedbackRequestService, IFeedbackRequestNotificationService>().To<FeedbackRequestService>().AsSingle();
            c.BindInstance<IFeedbackCheckService>(this);
            c.BindInstance<IRepository<FeedbackRating>>(this);
            c.Bind<DefaultFeedbackExplanations>().FromComponentInHierarchy().AsSingle();
            c.Bind<FeedbackPresenter>().AsSingle();
            c.Bind<IFeedbackView>().To<FeedbackView>().FromComponentInHierarchy().AsSingle();

            c.BindInstance<IRepository<InstallableWorkflow>>(this);
            c.BindInstance<ILocalRepository<InstallableWorkflow>>(this);
            c.Bind<IRemoteLoaderRelativePathProcessor>().FromInstance(null);
            c.BindInstance<ICacheContentHandler>(new CacheContentHandler(new CacheEntity(ScriptableObject.CreateInstance<CachedData>())));
            c.Bind<RemoteThumbnailPathRepository>().AsSingle();
            c.BindInstance<IEntityInstallationService>(this);
            c.BindInstance<IContentRemovalService<InstallableWorkflow>>(this);
            c.Bind<ISiteType>().To<SiteType>().AsSingle();
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message + stackTrace);
        }

        // the shell's and the data layer's part

        public void Display(Notification notification) => Notifications.Add(notification);

        IObservable<WorkflowOverviewPage> IWorkflowOverviewRepository.GetOverviewPages(InstallableWorkflow workflow) =>
            new[] { "Goal", "Authors" }.Select(t => new WorkflowOverviewPage(WorkflowBed.Text(t),
                new IWorkflowOverviewBlock[] { new WorkflowOverviewTextBlock(WorkflowBed.Text(t + " text")) })).ToObservable();

        IObservable<FeedbackRating> IRepository<FeedbackRating>.GetAll() => new[]
        {
            new FeedbackRating(WorkflowBed.Text("Good"), 5, new[] { WorkflowBed.Text("Clear") }),
            new FeedbackRating(WorkflowBed.Text("Poor"), 1, new[] { WorkflowBed.Text("Too long"), WorkflowBed.Text("Unclear") })
        }.ToObservable();

        IObservable<bool> IFeedbackCheckService.CanProvideFeedback() => Observable.Return(true);

        void IFeedbackSubmitService.RejectFeedback() => Feedback.Add("rejected");

        void IFeedbackSubmitService.SubmitFeedback(string scene, int rating, IImmediateTranslations explanation) =>
            Feedback.Add($"{rating} {explanation?.GetText("EN")}");

        string IWorkflowCompletionService.CurrentPhase { get; set; }

        string IWorkflowCompletionService.CurrentWorkflow { get; set; }

        bool IWorkflowCompletionService.IsWorkflowPhaseCompleted(string workflow, string phase) => false;

        bool IWorkflowCompletionService.IsWorkflowCompleted(string workflow) => false;

        void IWorkflowCompletionService.UpdateCompletionState(bool phaseCompletion)
        {
        }

        void IWorkflowCompletionService.LoadAllWorkflowCompletions()
        {
        }

        void IWorkflowCompletionService.SubmitCompletionStates()
        {
        }

        IObservable<Scene> IAddressableSceneLoader.LoadScene(string sceneAddress, IProgress<float> progress) => Observable.Empty<Scene>();

        event Action<Scene> IAddressableSceneLoader.CurrentLoadedScene { add { } remove { } }

        void IAddressableSceneLoader.ReloadScene(Scene scene, IProgress<float> progress)
        {
        }

        void IEntityInstallationService.CancelInstallation(IInstallableEntity entity)
        {
        }

        IObservable<CurrentDownloadProgress> IEntityInstallationService.Install(IInstallableEntity entity) => Observable.Empty<CurrentDownloadProgress>();

        bool IEntityInstallationService.IsInstalling(IInstallableEntity entity) => false;

        IObservable<Unit> IContentRemovalService<InstallableWorkflow>.Remove(InstallableWorkflow entity) => Observable.Empty<Unit>();

        IObservable<InstallableWorkflow> IRepository<InstallableWorkflow>.GetAll() => Observable.Return(Bed.Workflow);

        IObservable<InstallableWorkflow> ILocalRepository<InstallableWorkflow>.GetAllFromLocal() => Observable.Return(Bed.Workflow);
    }
}
