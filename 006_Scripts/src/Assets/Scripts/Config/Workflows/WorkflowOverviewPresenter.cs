/*
 * Builds overview pages for the current workflow each time the view raises Showing. A workflow
 * change only updates the stored workflow. Showing clears the view and subscribes to the
 * repository's page stream; each page adds a tab page and subscribes to its blocks' view builders.
 * All subscriptions share one CompositeDisposable, disposed on the next regeneration or on
 * Dispose.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Controls an instance of <see cref="IWorkflowOverviewView"/> by providing data from its own
    /// domain instance.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed class WorkflowOverviewPresenter : IDisposable
    {
        [NotNull]
        readonly IWorkflowOverviewRepository _overviewRepository;

        [NotNull]
        readonly IWorkflowOverviewView _view;

        [NotNull]
        readonly IWorkflowOverviewBlockViewRepository _viewRepository;

        [CanBeNull]
        CompositeDisposable _subscriptions;

        [CanBeNull]
        InstallableWorkflow? _workflow;

        [JetBrains.Annotations.UsedImplicitly]
        public WorkflowOverviewPresenter(
            [NotNull] IWorkflowOverviewView view,
            [NotNull] ICurrentEntityProvider<InstallableWorkflow> workflowProvider,
            [NotNull] IWorkflowOverviewRepository overviewRepository,
            [NotNull] IWorkflowOverviewBlockViewRepository viewRepository)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.Showing += HandleShowing;
            _overviewRepository = overviewRepository ?? throw new ArgumentNullException(nameof(overviewRepository));
            _viewRepository = viewRepository ?? throw new ArgumentNullException(nameof(viewRepository));

            workflowProvider.Changed += HandleWorkflowChange;
            _workflow = workflowProvider.Current;
        }

        public void Dispose()
        {
            _subscriptions?.Dispose();
            _subscriptions = null;
        }

        void GenerateOverview([CanBeNull] InstallableWorkflow? workflow)
        {
            _subscriptions?.Dispose();
            _subscriptions = null;

            _view.Clear();

            if (workflow is null)
                return;

            // Pages are delivered on the main thread because handling one creates Unity objects.
            _subscriptions = new CompositeDisposable { _overviewRepository.GetOverviewPages(workflow) //
                .ObserveOnMainThread() //
                .Subscribe(HandleOverviewPage) };
        }

        void HandleShowing()
        {
            GenerateOverview(_workflow);
        }

        void HandleOverviewPage([NotNull] WorkflowOverviewPage page)
        {
            var viewport = _view.AddPage(page.Title);

            // With ?. the argument is not evaluated when _subscriptions is null, so BuildView and
            // Subscribe then do not run for the block.
            foreach (var block in page.Blocks)
                _subscriptions //
                   ?.Add(block.BuildView(_viewRepository, viewport) //
                       .Subscribe());
        }

        void HandleWorkflowChange([CanBeNull] InstallableWorkflow? workflow)
        {
            // Only stores the workflow; an open view is rebuilt just when it next raises Showing.
            _workflow = workflow;
        }
    }
}
