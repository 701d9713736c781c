// ReSharper disable MemberCanBePrivate.Global

using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IPhaseStartPositionService" />
    [UsedImplicitly]
    public sealed class InteractivePhaseStartPositionService : IPhaseStartPositionService
    {
        /// <summary>
        /// Inner position service that supplies the stored position and performs all stores.
        /// </summary>
        [NotNull] private readonly IPhaseStartPositionService _positionService;
        /// <summary>
        /// Asks the user whether to continue from the stored position.
        /// </summary>
        [NotNull] private readonly IUserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption> _requestService;
        /// <summary>
        /// Timer that is restarted when the phase begins from its start.
        /// </summary>
        [NotNull] private readonly ITimeTrackingService _timeTrackingService;
        [NotNull] private readonly IWorkflowStatusService _statusService;

        /// <inheritdoc />
        public InteractivePhaseStartPositionService([NotNull] IPhaseStartPositionService positionService,
                                                    [NotNull] IUserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption> requestService,
                                                    [NotNull] ITimeTrackingService timeTrackingService,
                                                    [NotNull] IWorkflowStatusService statusService)
        {
            _positionService = positionService ?? throw new ArgumentNullException(nameof(positionService));
            _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
            _timeTrackingService = timeTrackingService ?? throw new ArgumentNullException(nameof(timeTrackingService));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
        }

        /// <inheritdoc />
        public IObservable<PhasePosition> GetStartPositionFor(WorkflowPhase phase)
        {
            // A stored position is dropped during an assessment and when it is already step 0, sub
            // step 0. Otherwise the user is asked, and the position survives only on Continue.
            // Every dropped or declined case ends empty and becomes the default position, which
            // then resets the timer on the main thread, so starting over also restarts time
            // tracking.
            return _positionService.GetStartPositionFor(phase)
                                   .Where(RestoreIsAllowed)
                                   .Where(NotAtPhaseStart)
                                   .SelectMany(WhereResponseIsContinue)
                                   .DefaultIfEmpty()
                                   .ObserveOnMainThread()
                                   .Do(ResetIfAtPhaseStart);
        }

        /// <inheritdoc />
        public IObservable<Unit> StorePosition(WorkflowPhase phase, PhasePosition position)
        {
            return _positionService.StorePosition(phase, position);
        }

        private static bool AtPhaseStart(PhasePosition position)
        {
            return position.Step == 0 && position.SubStep == 0;
        }

        private static bool NotAtPhaseStart(PhasePosition position)
        {
            return !AtPhaseStart(position);
        }

        private static bool ShouldContinue(WorkflowProgressOption option)
        {
            return option == WorkflowProgressOption.Continue;
        }

        /// <summary>
        /// The position itself is irrelevant here; only the workflow state decides, so no stored
        /// position is offered during an assessment.
        /// </summary>
        private bool RestoreIsAllowed(PhasePosition position)
        {
            return _statusService.CurrentState != WorkflowState.Assessment;
        }

        [NotNull]
        private IObservable<WorkflowProgressOption> RequestResponse()
        {
            // A fresh request object is created on each call. When UserResponseRequestService
            // handles it, pending answers are keyed by the request object, and this request type
            // uses reference equality. The answer must therefore be submitted with this same
            // instance.
            return _requestService.RequestResponse(new PhaseContinuationRequest());
        }

        private void ResetIfAtPhaseStart(PhasePosition p)
        {
            if (AtPhaseStart(p))
            {
                _timeTrackingService.Reset();
            }
        }
        
        [NotNull]
        private IObservable<PhasePosition> WhereResponseIsContinue(PhasePosition p)
        {
            // Maps the user's answer back to the stored position; any option other than Continue
            // yields nothing.
            return RequestResponse().Where(ShouldContinue).Select(o => p);
        }
    }
}
