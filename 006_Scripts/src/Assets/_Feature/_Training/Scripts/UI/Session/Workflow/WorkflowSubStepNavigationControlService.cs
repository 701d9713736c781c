/*
 * Connects the sub-step navigation view to the control and information services. The constructor
 * sets the initial button availability and wires view events to navigation and quitting.
 * Availability changes go through a subject observed on the main thread, so view updates run there
 * even if the event is raised elsewhere. Each notification chooses between next, done and quit
 * highlighting and then refreshes availability. Sub-step changes show instructions, plus the
 * question during Assessment. Workflow state changes toggle the back button.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowSubStepNavigationPresenter : IDisposable
    {
        /// <summary>
        /// Carries only a signal; each handler re-reads the information service.
        /// </summary>
        private readonly ISubject<Unit> _canNavigate = new Subject<Unit>();

        private readonly IDisposable _subscription;

        [NotNull]
        private readonly IWorkflowSubStepNavigationView _view;

        [NotNull]
        private readonly IBackNavigationRequestService _backNavigation;

        [NotNull]
        private readonly IWorkflowStatusService _workflowStatus;

        private readonly ICurrentEntityProvider<WorkflowSubStep> _subStepService;

        public WorkflowSubStepNavigationPresenter(
            [NotNull] IWorkflowSubStepNavigationView view,
            [NotNull] IWorkflowSubStepNavigationControlService navigationControl,
            [NotNull] IWorkflowSubStepNavigationInformationService navigationInformation,
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
            [NotNull] IBackNavigationRequestService backNavigation,
            [NotNull] IWorkflowStatusService workflowStatus)
        {
            _backNavigation = backNavigation ?? throw new ArgumentNullException(nameof(backNavigation));
            _workflowStatus = workflowStatus ?? throw new ArgumentNullException(nameof(workflowStatus));
            _subStepService = subStepService;
            _view = view ?? throw new ArgumentNullException(nameof(view));

            view.SetBackNavigationAvailable(navigationInformation.CanNavigateBack);
            view.SetForwardNavigationAvailable(navigationInformation.CanNavigateForward);

            navigationInformation.CanNavigateChanged += () => _canNavigate.OnNext(Unit.Default);

            view.NavigatingBack += navigationControl.NavigateBack;
            view.NavigatingForward += navigationControl.NavigateForward;
            view.Quitting += HandleQuit;

            _subscription = _canNavigate.ObserveOnMainThread().Subscribe(_ =>
            {
                // IsAtEnd true with IsLastPhase false highlights quit and leaves the next and done
                // buttons as they were. IsAtEnd false always shows next, hides done and highlights
                // forward.
                if (navigationInformation.IsAtEnd)
                {
                    view.HighlightQuitButton();
                    if(navigationControl.IsLastPhase()){
                        view.SetNextButton(false);
                        view.SetDoneButton(true);
                    }
                }
                else
                {
                    view.SetNextButton(true);
                    view.SetDoneButton(false);
                    view.HighlightForwardButton();
                }
                
                // Availability is refreshed after every notification, whichever branch ran.
                view.SetBackNavigationAvailable(navigationInformation.CanNavigateBack);
                view.SetForwardNavigationAvailable(navigationInformation.CanNavigateForward);
            });

            subStepService.Changed += DisplaySubStepInstructions;

            // Called once now so the view shows the current sub-step without waiting for a change.
            DisplaySubStepInstructions(subStepService.Current);

            workflowStatus.StateChanged += HandleWorkflowStatusChange;
            // Likewise applies the current workflow state straight away.
            HandleWorkflowStatusChange(workflowStatus.CurrentState);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
            _workflowStatus.StateChanged -= HandleWorkflowStatusChange;
            _subStepService.Changed -= DisplaySubStepInstructions;
        }

        private void HandleWorkflowStatusChange(WorkflowState state)
        {

            // Only the Assessment state disables back; every other state enables it.
            if (state == WorkflowState.Assessment)
           { 
                _view.DisableBackButton();
           }
           else
           {
                _view.EnableBackButton();
           }
           
        }

        private void HandleQuit()
        {
            _backNavigation.NavigateBack();
        }

        private void DisplaySubStepInstructions([CanBeNull] WorkflowSubStep subStep)
        {
            // A null sub-step leaves the previous instructions and question shown.
            if (subStep != null)
            {
                _view.SetStepInstructions(subStep.Instructions);
                // The state is read when the sub-step changes, and a later state change only
                // toggles the back button. The question therefore appears or clears at the next
                // sub-step change.
                if (_workflowStatus.CurrentState == WorkflowState.Assessment)
                {
                    _view.SetStepQuestion(subStep.Question);
                }
                else
                {
                     _view.SetStepQuestion(null);
                }
            }
        }
    }
}
