/*
 * Routes hotspot and background interactions to either the regular workflow receiver or the
 * assessment receiver, picked from the workflow status service's state. The choice is made at
 * construction and replaced on every StateChanged, so callers hold one receiver that follows the
 * current mode.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class SwitchingHotspotInteractionReceiver : IWorkflowSubStepInteractionReceiver
    {
        [NotNull] private readonly IWorkflowSubStepInteractionReceiver _assessment;
        [NotNull] private readonly IWorkflowSubStepInteractionReceiver _workflow;
        /// <summary>
        /// Never null: GetCurrent returns one of the two receivers or throws.
        /// </summary>
        [NotNull] private IWorkflowSubStepInteractionReceiver _current;

        public SwitchingHotspotInteractionReceiver(
            [NotNull] AssessmentHotspotInteractionReceiver assessment,
            [NotNull] WorkflowHotspotInteractionReceiver workflow,
            [NotNull] IWorkflowStatusService statusService)
        {
            _assessment = assessment ?? throw new ArgumentNullException(nameof(assessment));
            _workflow = workflow ?? throw new ArgumentNullException(nameof(workflow));
            _current = GetCurrent(statusService.CurrentState);
            statusService.StateChanged += HandleStateChange;
        }

        /// <summary>
        /// For example, after a change to Assessment a hotspot tap goes to the assessment receiver.
        /// </summary>
        public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
        {
            _current.InteractedWithHotspot(hotspot);
        }

        public void InteractedWithBackground()
        {
            _current.InteractedWithBackground();
        }

        private void HandleStateChange(WorkflowState state)
        {
            _current = GetCurrent(state);
        }

        [NotNull]
        private IWorkflowSubStepInteractionReceiver GetCurrent(WorkflowState state)
        {
            switch (state)
            {
                case WorkflowState.Regular: return _workflow;
                case WorkflowState.Assessment: return _assessment;
                // Any other state throws, including at construction time, so new states need a
                // case here.
                default: throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }
    }
}
