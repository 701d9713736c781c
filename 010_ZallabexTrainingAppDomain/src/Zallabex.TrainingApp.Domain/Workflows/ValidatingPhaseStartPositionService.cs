/*
 * Wraps another start position service and discards a stored position that points at the last sub
 * step of the last step, so a finished phase restarts from step 0, sub step 0. Stores are passed
 * through unchanged.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IPhaseStartPositionService" />
    [UsedImplicitly]
    public sealed class ValidatingPhaseStartPositionService : IPhaseStartPositionService
    {
        [NotNull] private readonly IPhaseStartPositionService _positionService;
        [NotNull] private readonly IWorkflowSubStepService _subStepService;

        /// <inheritdoc />
        public ValidatingPhaseStartPositionService([NotNull] IPhaseStartPositionService positionService,
                                                   [NotNull] IWorkflowSubStepService subStepService)
        {
            _positionService = positionService ?? throw new ArgumentNullException(nameof(positionService));
            _subStepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
        }

        /// <inheritdoc />
        public IObservable<PhasePosition> GetStartPositionFor(WorkflowPhase phase)
        {
            return _positionService.GetStartPositionFor(phase).Where(NotAtPhaseEnd).DefaultIfEmpty();
        }

        /// <inheritdoc />
        public IObservable<Unit> StorePosition(WorkflowPhase phase, PhasePosition position)
        {
            return _positionService.StorePosition(phase, position);
        }

        private bool NotAtPhaseEnd(PhasePosition phasePosition)
        {
            // With 4 steps, position (3, 2) in a step of 3 sub steps fails both checks and is
            // dropped, while (2, 5) passes because 2 is below 3.
            return phasePosition.Step < _subStepService.StepCount - 1 ||
                   phasePosition.SubStep < _subStepService.GetSubStepCount(phasePosition.Step) - 1;
        }
    }
}
