using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zenject;

namespace TrainingApp.Tests
{
    /// <summary>
    /// One workflow's domain services bound as MainInstaller binds them, on in-memory repositories in place of the
    /// data layer. Phases are given as steps of sub-step keys; the phase selection drives the sub-step service as the
    /// data layer's WorkflowSimulationService does.
    /// </summary>
    internal sealed class WorkflowBed : ISubRepository<InstallableWorkflow, WorkflowPhase>, ISubRepository<WorkflowPhase, WorkflowStep>,
        IWorkflowProgressRepository, ITimeTrackingRepository, IAssessmentRepository, IAssessmentNotificationService,
        IEstimatedDurationTimeTable, IContentData
    {
        internal readonly DiContainer Container = new DiContainer();
        internal readonly InstallableWorkflow Workflow;
        internal readonly List<WorkflowPhase> Phases = new List<WorkflowPhase>();
        internal readonly Dictionary<string, WorkflowProgress> Progress = new Dictionary<string, WorkflowProgress>();
        internal readonly Dictionary<string, float> Times = new Dictionary<string, float>();
        internal readonly Dictionary<string, float> Scores = new Dictionary<string, float>();
        private readonly Dictionary<WorkflowPhase, WorkflowStep[]> _steps = new Dictionary<WorkflowPhase, WorkflowStep[]>();
        private PhaseContinuationRequest _request;

        internal WorkflowBed(Func<string, WorkflowAssetBase> asset, params string[][][] phases)
        {
            Engine.Reset();
            var workflow = new Workflow(this, "wf", null, new DeviceConfiguration(), Text("wf"), Text("wf"),
                                        Observable.Empty<Texture>(), BusinessUnit.Default, new LicenseInformation());
            Workflow = new InstallableWorkflow(workflow, new EntityVersions(new Version(1, 0), new Version(1, 0), 1, false), false, null);
            for (var p = 0; p < phases.Length; p++)
            {
                var phase = new WorkflowPhase(Workflow, "p" + p, Text("p"), Text("p"), Observable.Empty<Texture>(), false, p, BusinessUnit.Default);
                Phases.Add(phase);
                _steps[phase] = phases[p].Select((keys, s) => new WorkflowStep(phase, $"p{p}s{s}", Text("s"), keys.Select(k =>
                    new WorkflowSubStep(k, Text(k), "layout", true, null, new[] { asset(k) }, WorkflowInteraction.Hotspot, null)))).ToArray();
            }

            Bind();
            Resolve<ITimeTrackingService>();
            Resolve<ICurrentEntityProvider<WorkflowPhase>>().Changed += p => Resolve<IWorkflowSubStepService>().HandlePhaseChange(p);
            Resolve<IAssessmentService>();
            Resolve<WorkflowSubStepNavigationControlService>();
            Requests.ResponseRequested += r => _request = r;
            Resolve<IEntitySelector<InstallableWorkflow>>().Select(Workflow);
        }

        internal WorkflowBed(params string[][][] phases) : this(k => new WorkflowImageAsset("image", Observable.Empty<Texture2D>(), false, new WorkflowHotspotBase[0]), phases)
        {
        }

        internal string SubStep => Resolve<CurrentEntityService<WorkflowSubStep>>().Current?.Key;

        internal string Phase => Resolve<ICurrentEntityProvider<WorkflowPhase>>().Current?.Key;

        internal WorkflowSubStepNavigationControlService Navigation => Resolve<WorkflowSubStepNavigationControlService>();

        internal IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption> Requests =>
            Resolve<IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption>>();

        internal T Resolve<T>() => Container.Resolve<T>();

        /// <summary>Opens a phase left at its second sub-step, answering the question whether to continue there.</summary>
        internal void Reopen(int phase, WorkflowProgressOption answer)
        {
            Progress[Phases[phase].Key] = new WorkflowProgress($"p{phase}s0", "b");
            Open(phase);
            Requests.SubmitResponse(_request, answer);
            Engine.RunFrame();
        }

        internal void Open(int phase, WorkflowState state = WorkflowState.Regular)
        {
            Resolve<IWorkflowStatusService>().SetStatus(state);
            Resolve<IEntitySelector<WorkflowPhase>>().Select(Phases[phase]);
            Engine.RunFrame();
        }

        internal void Forward()
        {
            Navigation.NavigateForward();
            Engine.RunFrame();
        }

        internal void Back()
        {
            Navigation.NavigateBack();
            Engine.RunFrame();
        }

        internal static IImmediateTranslations Text(string text) => new StaticImmediateText(text);

        private void Bind()
        {
            var c = Container;
            c.BindInstance<ISubRepository<InstallableWorkflow, WorkflowPhase>>(this);
            c.BindInstance<ISubRepository<WorkflowPhase, WorkflowStep>>(this);
            c.BindInstance<IWorkflowProgressRepository>(this);
            c.BindInstance<ITimeTrackingRepository>(this);
            c.BindInstance<IAssessmentRepository>(this);
            c.BindInstance<IAssessmentNotificationService>(this);
            c.BindInstance<IEstimatedDurationTimeTable>(this);

            c.Bind<ICurrentEntityProvider<InstallableWorkflow>, IEntitySelector<InstallableWorkflow>>().To<CurrentEntityService<InstallableWorkflow>>().AsSingle();
            c.Bind<ICurrentEntityProvider<WorkflowPhase>, IEntitySelector<WorkflowPhase>>().To<CurrentEntityService<WorkflowPhase>>().AsSingle();
            c.Bind<ICurrentEntityProvider<WorkflowStep>, IEntitySelector<WorkflowStep>>().To<CurrentEntityService<WorkflowStep>>().AsSingle();
            c.Bind<CurrentEntityService<WorkflowSubStep>>().AsSingle();
            c.Bind<IEntitySelector<WorkflowSubStep>>().To<CurrentEntityService<WorkflowSubStep>>().FromResolve();
            c.Bind<ICurrentEntityProvider<WorkflowSubStepAddress>, IEntitySelector<WorkflowSubStepAddress>>()
             .To<CurrentEntityService<WorkflowSubStepAddress>>().AsSingle();

            c.Bind<WorkflowSubStepNavigationControlService>().AsSingle();
            c.Bind<IPhasePositionResolver>().To<PhasePositionResolver>().AsSingle();
            c.Bind<ContinuableWorkflowSubStepService>().AsSingle();
            c.Bind<IPhaseStartPositionService>().To<InteractivePhaseStartPositionService>().AsSingle();
            c.Bind<IPhaseStartPositionService>().To<ValidatingPhaseStartPositionService>().WhenInjectedInto<InteractivePhaseStartPositionService>();
            c.Bind<IPhaseStartPositionService>().To<PhaseStartPositionService>().WhenInjectedInto<ValidatingPhaseStartPositionService>();
            c.Bind<IUserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption>,
                   IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption>>()
             .To<UserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption>>().AsSingle();

            c.Bind<ITimeEstimationService<WorkflowSubStep>>().To<EstimatedSubStepDurationService>().AsSingle();
            c.Bind<ITimeEstimationService<WorkflowStep>>().To<EstimatedStepDurationService>().AsSingle();
            c.Bind<ITimeEstimationService<WorkflowPhase>>().To<EstimatedPhaseDurationService>().AsSingle();
            c.Bind<ITimeEstimationService<InstallableWorkflow>>().To<EstimatedWorkflowDurationService>().AsSingle();
            c.Bind<ITimeTrackingService>().To<TimeTrackingService>().AsSingle();

            c.Bind<IAssessmentService>().To<AssessmentService>().AsSingle();
            c.Bind<IWorkflowSubStepService>().To<WorkflowSubStepService>().AsSingle();
            c.Bind<IAssessmentScoreCountService>().To<AssessmentScoreCountService>().AsSingle();
            c.Bind<IAssessmentStepScoreService, IAssessmentStepScoreNotificationService>().To<AssessmentStepScoreService>().AsSingle().WithArguments(3);
            c.Bind<IWorkflowStatusService>().To<WorkflowStatusService>().AsSingle();
            c.Bind<IAssessmentSummaryTimeService>().To<AssessmentSummaryTimeService>().AsSingle().WithArguments(6);
            c.Bind<IAssessmentSummaryService>().To<AssessmentSummaryService>().AsSingle();
        }

        // the data layer's part

        IObservable<WorkflowPhase> ISubRepository<InstallableWorkflow, WorkflowPhase>.GetAll(InstallableWorkflow parent) => Phases.ToObservable();

        IObservable<WorkflowStep> ISubRepository<WorkflowPhase, WorkflowStep>.GetAll(WorkflowPhase parent) => _steps[parent].ToObservable();

        IObservable<Unit> IWorkflowProgressRepository.Store(string workflow, string phase, WorkflowProgress progress)
        {
            Progress[phase] = progress;
            return Observable.Return(Unit.Default);
        }

        IObservable<WorkflowProgress> IWorkflowProgressRepository.Retrieve(string workflow, string phase) =>
            Progress.TryGetValue(phase, out var progress) ? Observable.Return(progress) : Observable.Empty<WorkflowProgress>();

        IObservable<Unit> ITimeTrackingRepository.Store(string workflowKey, string phaseKey, float time)
        {
            Times[phaseKey] = time;
            return Observable.Return(Unit.Default);
        }

        IObservable<float> ITimeTrackingRepository.Retrieve(string workflowKey, string phaseKey) =>
            Times.TryGetValue(phaseKey, out var time) ? Observable.Return(time) : Observable.Empty<float>();

        IObservable<float> IAssessmentRepository.Retrieve(string workflow, string phase) => Observable.Return(4f);

        IObservable<Unit> IAssessmentRepository.Store(string workflow, string phase, string step, string subStep, float points)
        {
            Scores[subStep] = points;
            return Observable.Return(Unit.Default);
        }

        void IAssessmentNotificationService.DisplaySuccessNotification()
        {
        }

        TimeSpan IEstimatedDurationTimeTable.Fallback => TimeSpan.FromSeconds(10);

        TimeSpan IEstimatedDurationTimeTable.Simulation => TimeSpan.FromSeconds(60);

        string IContentData.Key => "wf";

        string IContentData.Thumbnail { get; set; }

        string IContentData.CacheType { get; set; }

        string IContentData.CacheID => "wf";
    }
}
