/*
 * Remembers where the user is inside the current phase and reports where to resume it. Selecting a
 * sub step by step and sub-step index resolves it to an address on the current phase. Outside
 * assessment mode, that position is then stored through the start position service, and the start
 * position is read back through the same service for the current phase.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// workflow sub step service which continues at the last known position when current phase is requested
    /// </summary>
    [UsedImplicitly]
    public sealed class ContinuableWorkflowSubStepService : IDisposable
    {
        [NotNull] private readonly IWorkflowSubStepService _subStepService;
        [NotNull] private readonly IPhaseStartPositionService _startPositionService;
        [NotNull] private readonly IWorkflowStatusService _statusService;
        [CanBeNull] private IDisposable _subscription;
        private IDisposable _selectSubscription;

        /// <inheritdoc />
        public ContinuableWorkflowSubStepService([NotNull] IWorkflowSubStepService subStepService,
                                                 [NotNull] IPhaseStartPositionService startPositionService,
                                                 [NotNull] IWorkflowStatusService statusService)
        {
            _subStepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
            _startPositionService = startPositionService ?? throw new ArgumentNullException(nameof(startPositionService));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
        }

        /// <inheritdoc />
        public IObservable<PhasePosition> GetStartPosition()
        {
            var phase = _subStepService.CurrentPhase;
            // Without a current phase, the start is the default position (step 0, sub step 0),
            // emitted at once.
            return phase == null
                ? Observable.Return<PhasePosition>(default)
                : _startPositionService.GetStartPositionFor(phase);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _selectSubscription?.Dispose();
            _selectSubscription = null;
            _subscription?.Dispose();
            _subscription = null;
        }

        [CanBeNull]
        internal WorkflowSubStepAddress SelectSubStep(int stepPosition, int subPosition)
        {
            var address = GetAddress(stepPosition, subPosition);

            // Any earlier store still pending is cancelled, so only the latest selection gets
            // written.
            _selectSubscription?.Dispose();
            _selectSubscription = null;
            // Positions are stored only for a resolvable address and never while an assessment is
            // running.
            if (address != null && _statusService.CurrentState != WorkflowState.Assessment)
            {
                _selectSubscription = _startPositionService.StorePosition(address.Phase,
                                                                         new PhasePosition(stepPosition, subPosition))
                                                           .Subscribe();
            }

            // Null tells the caller that the indices do not name a sub step of the current phase.
            return address;
        }

        [CanBeNull]
        private WorkflowSubStepAddress GetAddress(int stepPosition, int subPosition)
        {
            var step = _subStepService.GetStep(stepPosition);
            var subStep = step?.GetSubStep(subPosition);
            // Null when there is no current phase, when the step index gives no step, or when that
            // step has no sub step at the given index.
            return _subStepService.CurrentPhase == null || step == null || subStep == null
                ? null
                : new WorkflowSubStepAddress(_subStepService.CurrentPhase, step, subStep);
        }
    }
}
