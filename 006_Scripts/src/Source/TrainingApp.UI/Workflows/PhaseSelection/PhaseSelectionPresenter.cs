/*
 * Fills the phase selection view from the phase repository and turns a button press into a status
 * change plus a phase selection. The list is rebuilt only when the repository raises Changed: the
 * view is cleared, each phase arriving on the main thread gets an item, and its thumbnail stream
 * is wired to that item. Every subscription goes into one shared CompositeDisposable, which only
 * Dispose releases.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class PhaseSelectionPresenter : IDisposable
    {
        [NotNull] private readonly IPhaseSelectionView _view;
        private readonly IMutableRepository<WorkflowPhase> _phaseRepository;
        private readonly IEntitySelector<WorkflowPhase> _phaseSelector;
        [NotNull] private readonly IWorkflowStatusService _statusService;
        private readonly ISubRepository<WorkflowPhase, WorkflowStep> _assessmentRepository;
        [NotNull] private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        public PhaseSelectionPresenter(
            [NotNull] IPhaseSelectionView view,
            [NotNull] IMutableRepository<WorkflowPhase> phaseRepository,
            [NotNull] IEntitySelector<WorkflowPhase> phaseSelector,
            [NotNull] IWorkflowStatusService statusService,
            [NotNull, Inject(Id = "Assessment")] ISubRepository<WorkflowPhase, WorkflowStep> assessmentRepository,
            [NotNull] SecondaryNavigationForPhaseSelection secondaryNavigation)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _phaseRepository = phaseRepository ?? throw new ArgumentNullException(nameof(phaseRepository));
            _phaseSelector = phaseSelector ?? throw new ArgumentNullException(nameof(phaseSelector));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
            _assessmentRepository = assessmentRepository ?? throw new ArgumentNullException(nameof(assessmentRepository));
            // Nothing is built here; the first list appears on the repository's first Changed.
            phaseRepository.Changed += HandleWorkflowChange;
            // Each time the view shows, the navigation bar is rewritten for the current workflow.
            view.Showing += secondaryNavigation.Update;
        }

        // IDisposable Implementation

        public void Dispose()
        {
            _subscriptions.Dispose();
            _phaseRepository.Changed -= HandleWorkflowChange;
        }

        // EVENT HANDLERS

        private void HandleWorkflowChange()
        {
            RebuildPhases();
        }

        // METHODS

        private void BuildPhase([NotNull] WorkflowPhase phase)
        {
            // Assessment counts as available exactly when fetching the phase's assessment steps
            // finishes without an exception; any failure leaves the button disabled.
            var isAssessmentAvailable = false;
            try
            {
                _assessmentRepository.GetAll(phase).Wait();
                isAssessmentAvailable = true;
            }
            catch (Exception)
            {
            }

            var item = _view.AppendItem(state =>
            {
                // Status is set before the phase is selected, so code reacting to the selection
                // already sees Regular or Assessment.
                _statusService.SetStatus(state);
                _phaseSelector.Select(phase);
            }, isAssessmentAvailable);
            // Null when the view has no container; the phase is then skipped.
            if (item == null)
            {
                return;
            }

            item.SetDescription(phase.Description);
            item.SetTitle(phase.Title);

            if (phase?.Thumbnail != null)
            {
                _subscriptions.Add(phase.Thumbnail.ObserveOnMainThread().Subscribe(item.SetThumbnail));
            }
        }

        private void RebuildPhases()
        {
            _view.Clear();
            // Earlier subscriptions are not removed here and stay in the collection until Dispose.
            _subscriptions.Add(_phaseRepository.GetAll().ObserveOnMainThread().Subscribe(BuildPhase));
        }
    }
}
