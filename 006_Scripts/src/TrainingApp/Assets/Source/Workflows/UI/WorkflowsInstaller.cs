/*
 * Zenject installer binding the Workflows scene. Views are found as components in the scene
 * hierarchy, while presenters, states and services are bound as single instances. The inspector's
 * templates, overview block repository and video players are supplied as instances or constructor
 * arguments. Bindings are grouped into workflow selection; configuration and phase information;
 * the phase view with its step panels; and the per-asset presenter factories with the shared
 * hotspot pools and video player.
 */
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Installs the Workflows scene: the workflow selection, the workflow's configuration, introduction, overview and
    /// phase selection, and the step player with its layouts, asset views, hotspots and video players. The workflow
    /// domain services it builds on come from the Main scene's container.
    /// </summary>
    public sealed class WorkflowsInstaller : MonoInstaller
    {
        [AssetsOnly, Required, SerializeField, Tooltip("The template for a workflow selection item view entry.")]
        private WorkflowSelectionItemView _selectionItemTemplate;

        [AssetsOnly, Required, SerializeField, Tooltip("The template for a hotspot frame.")]
        private WorkflowHotspotFrameView _frameTemplate;

        [AssetsOnly, Required, SerializeField, Tooltip("The template for a hotspot icon.")]
        private WorkflowHotspotIconView _iconTemplate;

        [AssetsOnly, Required, SerializeField, Tooltip("The templates of the workflow overview's blocks.")]
        private WorkflowOverviewBlockViewRepository _overviewBlocks;

        [ChildGameObjectsOnly, Required, SerializeField, Tooltip("The video players the step player's videos play on.")]
        private SliceVideoPlayer[] _videoPlayers = new SliceVideoPlayer[0];

        public override void InstallBindings()
        {
            // AsSingle makes one WorkflowSelectionView from the hierarchy serve both selection
            // interfaces.
            Container.Bind<IEntitySelectionView<InstallableWorkflow>, IEntityLoadingSelectionView<InstallableWorkflow>>()
                .To<WorkflowSelectionView>().FromComponentInHierarchy().AsSingle();
            // The template is bound by instance, so consumers receive the prefab asset itself
            // rather than an object in the scene.
            Container.Bind<InstallableEntitySelectionItemViewBase<InstallableWorkflow>>().FromInstance(_selectionItemTemplate);
            Container.Bind<InstallableEntitySelectionPresenter<InstallableWorkflow>>().AsSingle();
            Container.Bind<InstallableEntitySelectionItemPresenterFactory<InstallableWorkflow>>().AsSingle();
            Container.Bind<EntitySelectionState<InstallableWorkflow>>().AsSingle();
            Container.Bind<WorkflowSelectedState>().AsSingle();

            Container.Bind<IWorkflowConfigurationSelectionView>().To<WorkflowConfigurationSelectionView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<WorkflowConfigurationSelectionState>().AsSingle();
            Container.Bind<IPhaseSelectionView>().To<PhaseSelectionView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<IMutableRepository<WorkflowPhase>>().To<CurrentWorkflowPhaseRepository>().AsSingle();
            Container.Bind<PhaseSelectionPresenter>().AsSingle();
            Container.Bind<PhaseSelectionState>().AsSingle();
            Container.Bind<PhaseOverviewService>().AsSingle();
            // FromResolve makes this interface return the PhaseOverviewService bound just above
            // instead of building a second service.
            Container.Bind<IWorkflowInformationRequestService>().To<PhaseOverviewService>().FromResolve();
            Container.Bind<WorkflowIntroductionService>().AsSingle();
            Container.Bind<IWorkflowIntroductionView>().To<WorkflowIntroductionView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<WorkflowIntroductionPresenter>().AsSingle();
            Container.Bind<IWorkflowOverviewView>().To<WorkflowOverviewView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<IWorkflowOverviewBlockViewRepository>().FromInstance(_overviewBlocks);
            Container.Bind<WorkflowOverviewPresenter>().AsSingle();
            Container.Bind<WorkflowInformationState>().AsSingle();

            // WorkflowPhaseView is bound as IView only for PhaseSelectedState; the condition keeps
            // other IView consumers from receiving it.
            Container.Bind<IView>().To<WorkflowPhaseView>().FromComponentInHierarchy().WhenInjectedInto<PhaseSelectedState>();
            Container.Bind<PhaseSelectedState>().AsSingle();
            // The same WorkflowPhaseView component also supplies the layout mappings.
            Container.Bind<IWorkflowLayoutMappingsProvider>().To<WorkflowPhaseView>().FromComponentInHierarchy().AsSingle();
            // The resolved mappings provider builds a keyed repository over its LayoutMappings.
            // That repository is wrapped in a FallbackWorkflowLayoutRepository together with the
            // provider's Fallback layout, and AsSingle builds this once.
            Container.Bind<IWorkflowLayoutRepository>().FromResolveGetter<IWorkflowLayoutMappingsProvider>(layouts =>
                new FallbackWorkflowLayoutRepository(new KeyedWorkflowLayoutRepository(layouts.LayoutMappings), layouts.Fallback)).AsSingle();
            Container.Bind<WorkflowPhasePresenter>().AsSingle();
            Container.Bind<IWorkflowStepInformationView>().To<WorkflowStepInformationView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<WorkflowStepInformationPresenter>().AsSingle();
            Container.Bind<IPhaseProgressView>().To<PhaseProgressView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<PhaseProgressPresenter>().AsSingle();

            // Factories are bound instead of presenters because each asset view creates its own
            // presenter from one of them in its injected Initialize.
            Container.Bind<WorkflowSubStepNavigationPresenterFactory>().AsSingle();
            Container.Bind<WorkflowImageAssetPresenterFactory>().AsSingle();
            Container.Bind<WorkflowVideoAssetPresenterFactory>().AsSingle();
            Container.Bind<WorkflowPopOutInstructionsPresenterFactory>().AsSingle();
            Container.Bind<WorkflowSimulationAssetPresenterFactory>().AsSingle();
            Container.Bind<WorkflowSliderPresenterFactory>().AsSingle();
            Container.Bind<WorkflowVideoControlPresenterFactory>().AsSingle();
            // Each service is bound once under both of its interfaces, so callers of the control
            // interface and listeners on the notification interface share one instance.
            Container.Bind<IWorkflowScrubberService, IWorkflowScrubberNotificationService>().To<WorkflowScrubberService>().AsSingle();
            Container.Bind<IWorkflowVideoControlService, IWorkflowVideoControlNotificationService>().To<WorkflowVideoControlService>().AsSingle();
            // Frames and icons get separate singleton pools, each given its template prefab as a
            // constructor argument.
            Container.Bind<IWorkflowHotspotPool<IWorkflowHotspotFrame>>().To<WorkflowHotspotPool<WorkflowHotspotFrameView>>().AsSingle()
                .WithArguments(_frameTemplate);
            Container.Bind<IWorkflowHotspotPool<IWorkflowHotspotIcon>>().To<WorkflowHotspotPool<WorkflowHotspotIconView>>().AsSingle()
                .WithArguments(_iconTemplate);
            // The array is cast to IEnumerable<ISliceVideoPlayer> so WithArguments matches the
            // composite's constructor parameter by that type. The composite is the
            // ISliceVideoPlayer that consumers receive.
            Container.Bind<ISliceVideoPlayer>().To<CompositeVideoPlayer>().AsSingle().WithArguments((IEnumerable<ISliceVideoPlayer>)_videoPlayers);
        }
    }
}
