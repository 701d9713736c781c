using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Automatically moves to the next step whenever an interaction is detected in hotspot layout.
    /// </summary>
    public sealed class WorkflowSubStepHotspotAutoNavigationService : IWorkflowSubStepInteractionReceiver
    {
        /// <summary>
        /// Subscriber to be notified for every encountered interaction.
        /// </summary>
        [NotNull]
        private readonly IWorkflowSubStepInteractionReceiver _interaction;

        /// <summary>
        /// Reference to <see cref="IWorkflowSubStepNavigationControlService"/>.
        /// </summary>
        [NotNull]
        private readonly IWorkflowSubStepNavigationControlService _navigationControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSubStepHotspotAutoNavigationService" /> class.
        /// </summary>
        /// <param name="navigationControl">Reference to <see cref="IWorkflowSubStepNavigationControlService"/>.</param>
        /// <param name="interaction">Subscriber to be notified for every encountered interaction.</param>
        /// <param name="stepScoreNotification">Notification receiver for score change.</param>
        /// <param name="subSteProvider">Current substep provider.</param>
        public WorkflowSubStepHotspotAutoNavigationService(
            [NotNull] IWorkflowSubStepNavigationControlService navigationControl,
            [NotNull] IWorkflowSubStepInteractionReceiver interaction,
            [NotNull] IAssessmentStepScoreNotificationService stepScoreNotification,
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subSteProvider
        )
        {
            if (subSteProvider == null) throw new ArgumentNullException(nameof(subSteProvider));
            _navigationControl = navigationControl??throw new ArgumentNullException(nameof(navigationControl));
            _interaction = interaction??throw new ArgumentNullException(nameof(interaction));
            stepScoreNotification.ScoreChanged += HandleScoreChanges;
            subSteProvider.Changed += HandleSubStepChange;
            // Applied once for the current substep so the simulation flag is correct before the
            // first Changed event.
            HandleSubStepChange(subSteProvider.Current);
        }

        /// <inheritdoc />
        public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
        {
            // During simulation substeps a hotspot click is swallowed: it is neither forwarded nor
            // allowed to advance.
            if (_inSimulation)
            {
                return;
            }
            // The wrapped receiver sees the click before navigation moves on, so it still acts on
            // the substep that was clicked.
            _interaction.InteractedWithHotspot(hotspot);
            _navigationControl.NavigateForward();
        }

        /// <inheritdoc />
        public void InteractedWithBackground()
        {
            // Background clicks are also suppressed during simulation substeps.
            if (_inSimulation)
            {
                return;
            }
            _interaction.InteractedWithBackground();
        }

        private bool _inSimulation;

        private void HandleScoreChanges(int points)
        {
            // A score below 1 (0 or negative) advances immediately. A positive score leaves
            // navigation to the user.
            if (points < 1)
            {
                _navigationControl.NavigateForward();
            }
        }

        private void HandleSubStepChange([CanBeNull] WorkflowSubStep obj)
        {
            // A null substep clears the flag, so hotspot input is forwarded again.
            _inSimulation = obj?.Interaction == WorkflowInteraction.Simulation;
        }
    }
}
