/*
 * Converts between a stored progress, which names a step and sub step by key, and an index
 * position inside the current phase, using the sub-step service for lookups.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IPhasePositionResolver" />
    [UsedImplicitly]
    public sealed class PhasePositionResolver : IPhasePositionResolver
    {
        [NotNull] private readonly IWorkflowSubStepService _subStepService;

        public PhasePositionResolver([NotNull] IWorkflowSubStepService subStepService)
        {
            _subStepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
        }

        /// <inheritdoc />
        public PhasePosition ResolvePosition(WorkflowProgress progress)
        {
            var step = _subStepService.GetStepById(progress.Step);
            // An unknown step key resolves to the start of the phase, step 0 and sub step 0.
            return step == null
                ? new PhasePosition()
                : new PhasePosition(_subStepService.IndexOf(step), step.IndexOf(GetSubStepById(progress.Step, progress.SubStep)));
        }

        /// <inheritdoc />
        public WorkflowProgress ResolveProgress(PhasePosition position)
        {
            var step = _subStepService.GetStep(position.Step);
            var subStep = step?.GetSubStep(position.SubStep);
            // Null when either index is out of range, so callers can detect positions that name no
            // sub step.
            return step == null || subStep == null ? null : new WorkflowProgress(step.Key, subStep.Key);
        }

        [CanBeNull]
        private WorkflowSubStep GetSubStepById(string step, string subStep)
        {
            var workflowStep = _subStepService.GetStepById(step);
            // Looks the step up by key again and matches the sub step by key equality within it.
            return workflowStep?.SubSteps.FirstOrDefault(s => s.Key.Equals(subStep));
        }
    }
}
