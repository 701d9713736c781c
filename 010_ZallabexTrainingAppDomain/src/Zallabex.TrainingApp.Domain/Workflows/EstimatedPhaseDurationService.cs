/*
 * Estimates a phase's duration as the sum of the estimates of all its steps, which are fetched
 * from the step repository.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ITimeEstimationService{TEntity}" />
    [UsedImplicitly]
    public sealed class EstimatedPhaseDurationService : ITimeEstimationService<WorkflowPhase>
    {
        [NotNull] private readonly ITimeEstimationService<WorkflowStep> _estimationService;
        [NotNull] private readonly ISubRepository<WorkflowPhase, WorkflowStep> _stepRepository;

        /// <inheritdoc />
        public EstimatedPhaseDurationService([NotNull] ITimeEstimationService<WorkflowStep> estimationService,
                                             [NotNull] ISubRepository<WorkflowPhase, WorkflowStep> stepRepository)
        {
            _estimationService = estimationService;
            _stepRepository = stepRepository;
        }

        /// <inheritdoc />
        public IObservable<TimeSpan> GetDuration(WorkflowPhase entity)
        {
            // SelectMany merges the per-step estimates in whatever order they arrive, which does
            // not matter for a sum. The unseeded Aggregate emits one total only after every step
            // has reported; for example, 30 s and 45 s give 75 s.
            return _stepRepository.GetAll(entity)
                                  .SelectMany(s => _estimationService.GetDuration(s))
                                  .Aggregate((s, t) => s.Add(t));
        }
    }
}
