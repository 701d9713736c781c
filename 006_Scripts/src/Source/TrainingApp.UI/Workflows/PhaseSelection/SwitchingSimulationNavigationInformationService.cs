/*
 * Exposes navigation information for a sub-step by delegating to either the regular workflow or
 * the assessment service, chosen by the workflow status. Callers subscribe to CanNavigateChanged
 * on this object, and it forwards change notifications only from whichever inner service is
 * active, moving its subscription when the status changes. The three navigation properties are
 * read from the active service at each access.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class SwitchingSimulationNavigationInformationService : IWorkflowSubStepNavigationInformationService
    {
        [NotNull] private readonly WorkflowSimulationNavigationInformationService _workflowInformationService;
        [NotNull] private readonly AssessmentSimulationNavigationInformationService _assessmentInformationService;
        [NotNull] private IWorkflowSubStepNavigationInformationService _current;
        /// <summary>
        /// Subscribers live here rather than on an inner service, so they keep receiving
        /// notifications across switches.
        /// </summary>
        private Action _canNavigateChanged;

        public SwitchingSimulationNavigationInformationService(
            [NotNull] WorkflowSimulationNavigationInformationService workflowInformationService,
            [NotNull] AssessmentSimulationNavigationInformationService assessmentInformationService,
            [NotNull] IWorkflowStatusService statusService)
        {
            if (!workflowInformationService)
            {
                throw new ArgumentNullException(nameof(workflowInformationService));
            }

            _workflowInformationService = workflowInformationService;
            _assessmentInformationService = assessmentInformationService ?? throw new ArgumentNullException(nameof(assessmentInformationService));
            statusService.StateChanged += HandleStatusChange;
            _current = GetCurrent(statusService.CurrentState);
            _current.CanNavigateChanged += RaiseCanNavigateChanged;
        }
        
        // IWorkflowSubStepNavigationInformationService IMPLEMENTATION

        public event Action CanNavigateChanged
        {
            add => _canNavigateChanged += value;
            remove => _canNavigateChanged -= value;
        }

        public bool CanNavigateBack => _current.CanNavigateBack;
        public bool CanNavigateForward => _current.CanNavigateForward;
        public bool IsAtEnd => _current.IsAtEnd;

        // METHODS

        [NotNull]
        private IWorkflowSubStepNavigationInformationService GetCurrent(WorkflowState state)
        {
            switch (state)
            {
                case WorkflowState.Regular: return _workflowInformationService;
                case WorkflowState.Assessment: return _assessmentInformationService;
                // Any other state throws, both at construction and on a status change.
                default: throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        private void HandleStatusChange(WorkflowState state)
        {
            // Detaching from the old service first means a switch from Regular to Assessment stops
            // forwarding the regular service's changes; without it both would raise this event.
            _current.CanNavigateChanged -= RaiseCanNavigateChanged;
            _current = GetCurrent(state);
            _current.CanNavigateChanged += RaiseCanNavigateChanged;
        }

        private void RaiseCanNavigateChanged()
        {
            _canNavigateChanged?.Invoke();
        }
    }
}
