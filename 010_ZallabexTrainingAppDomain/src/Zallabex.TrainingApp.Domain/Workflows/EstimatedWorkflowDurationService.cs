/*
 * Estimates a whole workflow's duration by summing its phases' estimates. It is the top of the
 * chain that runs from workflow to phases, steps, sub steps and assets.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ITimeEstimationService{TEntity}" />
    [UsedImplicitly]
    public sealed class EstimatedWorkflowDurationService : ITimeEstimationService<InstallableWorkflow>
    {
        [NotNull] private readonly ITimeEstimationService<WorkflowPhase> _estimationService;
        [NotNull] private readonly ISubRepository<InstallableWorkflow, WorkflowPhase> _phaseRepository;

        /// <inheritdoc />
        public EstimatedWorkflowDurationService([NotNull] ITimeEstimationService<WorkflowPhase> estimationService,
                                                [NotNull] ISubRepository<InstallableWorkflow, WorkflowPhase> phaseRepository)
        {
            // Unlike the step and phase estimators, this one rejects null collaborators at
            // construction.
            _estimationService = estimationService ?? throw new ArgumentNullException(nameof(estimationService));
            _phaseRepository = phaseRepository ?? throw new ArgumentNullException(nameof(phaseRepository));
        }

        /// <inheritdoc />
        public IObservable<TimeSpan> GetDuration(InstallableWorkflow workflow)
        {
            // Phases come from the phase repository, and the total is emitted once, after every
            // phase estimate has completed, so a slow phase delays the whole result.
            return _phaseRepository.GetAll(workflow)
                                   .SelectMany(p => _estimationService.GetDuration(p))
                                   .Aggregate((s, t) => s.Add(t));
        }
    }
}
