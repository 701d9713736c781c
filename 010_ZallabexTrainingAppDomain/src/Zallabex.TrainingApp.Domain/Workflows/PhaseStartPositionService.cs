/*
 * Reads and writes a phase's progress position in the progress repository, translating between
 * stored progress keys and index positions through the position resolver.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="IPhaseStartPositionService" />
    [UsedImplicitly]
    public sealed class PhaseStartPositionService : IPhaseStartPositionService
    {
        [NotNull] private readonly IWorkflowProgressRepository _progressRepository;
        [NotNull] private readonly ICurrentEntityProvider<InstallableWorkflow> _workflowService;
        [NotNull] private readonly IPhasePositionResolver _positionResolver;

        /// <inheritdoc />
        public PhaseStartPositionService([NotNull] IWorkflowProgressRepository progressRepository,
                                         [NotNull] ICurrentEntityProvider<InstallableWorkflow> workflowService,
                                         [NotNull] IPhasePositionResolver positionResolver)
        {
            _progressRepository = progressRepository ?? throw new ArgumentNullException(nameof(progressRepository));
            _workflowService = workflowService ?? throw new ArgumentNullException(nameof(workflowService));
            _positionResolver = positionResolver ?? throw new ArgumentNullException(nameof(positionResolver));
        }

        /// <inheritdoc />
        public IObservable<PhasePosition> GetStartPositionFor(WorkflowPhase phase)
        {
            // Reads under the current workflow's key and the phase key. When nothing is stored,
            // the sequence ends empty and DefaultIfEmpty turns that into step 0, sub step 0.
            return _progressRepository.Retrieve(_workflowService.Current?.Key, phase.Key)
                                      .Select(_positionResolver.ResolvePosition)
                                      .DefaultIfEmpty();
        }

        /// <inheritdoc />
        public IObservable<Unit> StorePosition(WorkflowPhase phase, PhasePosition position)
        {
            // Writes under the phase's own workflow key. A position that resolves to no sub step
            // throws InvalidOperationException at call time, before any observable is returned.
            return _progressRepository.Store(phase.Workflow.Key, phase.Key,
                                             _positionResolver.ResolveProgress(position) ?? throw new InvalidOperationException());
        }
    }
}
