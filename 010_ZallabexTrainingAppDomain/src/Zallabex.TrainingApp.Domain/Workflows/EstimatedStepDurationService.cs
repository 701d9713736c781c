/*
 * Estimates a step's duration as the sum of the estimates of its sub steps.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ITimeEstimationService{TEntity}" />
    [UsedImplicitly]
    public sealed class EstimatedStepDurationService : ITimeEstimationService<WorkflowStep>
    {
        [NotNull] private readonly ITimeEstimationService<WorkflowSubStep> _estimationService;

        /// <inheritdoc />
        public EstimatedStepDurationService([NotNull] ITimeEstimationService<WorkflowSubStep> estimationService)
        {
            _estimationService = estimationService;
        }

        /// <inheritdoc />
        public IObservable<TimeSpan> GetDuration(WorkflowStep entity)
        {
            // The sub steps are read straight from the step rather than from a repository. The
            // unseeded Aggregate emits a single total once every sub-step estimate has arrived.
            return entity.SubSteps.ToObservable()
                         .SelectMany(s => _estimationService.GetDuration(s))
                         .Aggregate((s, t) => s.Add(t));
        }
    }
}
