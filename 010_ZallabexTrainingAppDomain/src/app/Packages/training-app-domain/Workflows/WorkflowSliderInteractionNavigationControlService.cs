using JetBrains.Annotations;
using System;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Overrides navigation behaviour based on slider interaction.
    /// </summary>
    public sealed class WorkflowSliderInteractionNavigationControlService :IDisposable, IWorkflowSubStepNavigationInformationService
    {
        /// <summary>
        /// Subscription to current substep change.
        /// </summary>
        [NotNull]
        private readonly IDisposable _subscription;
        
        /// <summary>
        /// Indicates whether the screen step requires interaction to allow browsing forward.
        /// </summary>
        private bool _needsInteraction;

        /// <summary>
        /// Indicates whether a user has accomplished the required interaction with the step.
        /// </summary>
        private bool _interacted;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSliderInteractionNavigationControlService" /> class.
        /// </summary>
        /// <param name="scrubber">Reference to scrubber notification service.</param>
        /// <param name="subStepProvider">Current step provider.</param>
        /// <exception cref="ArgumentNullException"><paramref name="scrubber"/> or <paramref name="subStepProvider"/> is <see langword="null" />.
        /// </exception>
        public WorkflowSliderInteractionNavigationControlService(
            [NotNull] IWorkflowScrubberNotificationService scrubber,
            [NotNull] IObservable<WorkflowSubStep> subStepProvider
        )
        {
            if(scrubber==null)
                throw new ArgumentNullException(nameof(scrubber));
            if(subStepProvider==null)
                throw new ArgumentNullException(nameof(subStepProvider));
            scrubber.Seeked += Interacted;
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

        /// <summary>
        /// Handles scrubber interaction.
        /// </summary>
        /// <param name="value">Scrubber position.</param>
        private void Interacted(float value)
        {
            // Only a seek that lands within float tolerance of 1 counts. Once set, the flag stays
            // set until the substep changes, so seeks 0.4, 1.0, 0.2 still allow forward.
            _interacted |= Mathf.Approximately(value, 1f);
            // Raised on every seek, even when the flag did not change, so listeners must tolerate
            // repeats.
            OnCanNavigateChanged();
        }

        /// <summary>
        /// Handles substep change.
        /// </summary>
        /// <param name="subStep">Current substep.</param>
        private void HandleSubStepChange([CanBeNull] WorkflowSubStep subStep)
        {
            // A null substep requires no interaction, so forward is not blocked.
            _needsInteraction = subStep?.Interaction == WorkflowInteraction.Scrubber;
            // Reset on every substep change so that completing one scrubber substep never carries
            // over into the next.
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
