using JetBrains.Annotations;
using System;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Overrides navigation behaviour based on substep interaction.
    /// </summary>
    public sealed class WorkflowSubStepInteractiveNavigationControlService: IDisposable, IWorkflowSubStepNavigationInformationService, IWorkflowSubStepInteractionReceiver
    {
        /// <summary>
        /// Assessment service.
        /// </summary>
        [NotNull]
        private readonly IAssessmentService _assessmentService;

        /// <summary>
        /// Current workflow state service.
        /// </summary>
        [NotNull]
        private readonly IWorkflowStatusService _statusService;

        /// <summary>
        /// Subscription to current substep change.
        /// </summary>
        [NotNull]
        private readonly IDisposable _subscription;
        
        /// <summary>
        /// Indicates whether a user has accomplished the required interaction with the step.
        /// </summary>
        private bool _interacted;
        
        /// <summary>
        /// Indicates whether the screen step requires interaction to allow browsing forward.
        /// </summary>
        private bool _needsInteraction;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSubStepInteractiveNavigationControlService" /> class.
        /// </summary>
        /// <param name="subStepProvider">Substep provider.</param>
        /// <param name="assessmentService">Assessment service.</param>
        /// <param name="statusService">Current workflow state service.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="subStepProvider"/>,<paramref name="assessmentService"/> or <paramref name="statusService"/> is <see langword="null" />.
        /// </exception>
        public WorkflowSubStepInteractiveNavigationControlService(
            [NotNull] IObservable<WorkflowSubStep> subStepProvider,
            [NotNull] IAssessmentService assessmentService,
            [NotNull] IWorkflowStatusService statusService
        )
        {
            if(subStepProvider==null)
                throw new ArgumentNullException(nameof(subStepProvider));
            _assessmentService = assessmentService??throw new ArgumentNullException(nameof(assessmentService));
            _statusService = statusService??throw new ArgumentNullException(nameof(statusService));
            // Subscribed last so both services are assigned before HandleSubStepChange can run.
            _subscription=subStepProvider.Subscribe(HandleSubStepChange);
        }
        
        /// <inheritdoc /> 
        public event Action CanNavigateChanged;

        /// <inheritdoc />
        public bool CanNavigateBack => true;

        /// <inheritdoc />
        public bool CanNavigateForward => !_needsInteraction||_interacted;

        /// <inheritdoc />
        public bool IsAtEnd => false;

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription.Dispose();
        }

        /// <inheritdoc />
        public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
        {
            // Any hotspot click unlocks forward navigation, in or out of assessment. Only the
            // report below is limited to assessment.
            _interacted = true;
            OnCanNavigateChanged();
            if (_statusService.CurrentState != WorkflowState.Assessment)
            {
                return;
            }
            _assessmentService.ReportHotspotInteraction();
        }

        /// <inheritdoc />
        public void InteractedWithBackground()
        {
            // Background clicks never unlock navigation. Outside assessment they are ignored
            // entirely.
            if (_statusService.CurrentState != WorkflowState.Assessment)
            {
                return;
            }
            _assessmentService.ReportBackgroundInteraction();
        }
        
        /// <summary>
        /// Handles substep change.
        /// </summary>
        /// <param name="subStep">Informed substep.</param>
        private void HandleSubStepChange([CanBeNull] WorkflowSubStep subStep)
        {
            // Forward is blocked only for hotspot substeps entered while an assessment is running.
            // The state is read at substep change, so starting assessment mid-substep blocks
            // nothing until the next change.
            _needsInteraction = subStep?.Interaction == WorkflowInteraction.Hotspot
                                 && _statusService.CurrentState == WorkflowState.Assessment;
            // Cleared on every substep change so that one click cannot unlock later substeps.
            _interacted = false;
            OnCanNavigateChanged();
        }
        
        /// <summary>
        /// Handles change of <see cref="CanNavigateForward"/>.
        /// </summary>
        private void OnCanNavigateChanged()
        {
            CanNavigateChanged?.Invoke();
        }
    }
}
