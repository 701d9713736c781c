/*
 * Decorates another step repository. Each step it returns for a phase is first passed through
 * FilterStep, then dropped if it has no sub-steps left, so callers see only steps with at least
 * one sub-step.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed partial class FilteringStepRepository : ISubRepository<WorkflowPhase, WorkflowStep>
    {
        private readonly ISubRepository<WorkflowPhase, WorkflowStep> _repository;

        private readonly IWorkflowSubStepFilter _filter;

        public FilteringStepRepository([NotNull] ISubRepository<WorkflowPhase, WorkflowStep> repository,
            [NotNull] IWorkflowSubStepFilter filter)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        public IObservable<WorkflowStep> GetAll(WorkflowPhase parent)
        {
            return _repository.GetAll(parent)
                .Select(FilterStep)
                .Where(HasAnySubSteps);
        }

        private static bool HasAnySubSteps([NotNull] WorkflowStep step)
        {
            // An empty SubSteps filters the step out; a null one makes Any throw
            // ArgumentNullException, which ends the stream with an error.
            return step.SubSteps.Any();
        }
    }
}
