/*
 * Forwards GetAll to either the regular workflow repository or the assessment repository, as
 * chosen by the workflow status service. One is picked at construction from the service's current
 * state, and the choice is switched whenever the service raises StateChanged.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Zenject;


namespace Zallabex.TrainingApp
{
    public sealed class SelectingStepRepository : ISubRepository<WorkflowPhase, WorkflowStep>
    {
        [NotNull]
        private readonly ISubRepository<WorkflowPhase, WorkflowStep> _regularRepository;
        [NotNull]
        private readonly ISubRepository<WorkflowPhase, WorkflowStep> _assessmentRepository;

        /// <summary>
        /// Always one of the two injected repositories, replaced only through SelectRepository.
        /// </summary>
        [NotNull]
        private ISubRepository<WorkflowPhase, WorkflowStep> _current;

        public SelectingStepRepository
        (
            [NotNull] [Inject(Id = "Workflow")] ISubRepository<WorkflowPhase, WorkflowStep> regularRepository,
            [NotNull] [Inject(Id = "Assessment")] ISubRepository<WorkflowPhase, WorkflowStep> assessmentRepository,
            [NotNull] IWorkflowStatusService statusService
        )
        {
            _regularRepository = regularRepository;
            _assessmentRepository = assessmentRepository;

            statusService.StateChanged += HandleAssessmentChanges;
            _current = GetRepository(statusService.CurrentState);
        }

        /// <summary>
        /// The repository is read when GetAll is called, so an observable already returned stays
        /// tied to the repository it came from after a later state change.
        /// </summary>
        public IObservable<WorkflowStep> GetAll(WorkflowPhase parent) => _current.GetAll(parent);

        private void HandleAssessmentChanges(WorkflowState state)
        {
            SelectRepository(GetRepository(state));
        }

        [NotNull]
        private ISubRepository<WorkflowPhase, WorkflowStep> GetRepository(WorkflowState state)
        {
            // Any state other than Regular or Assessment throws ArgumentOutOfRangeException; if
            // that happens in the event handler, the current repository stays unchanged.
            switch (state)
            {
                case WorkflowState.Regular:
                    return _regularRepository;
                case WorkflowState.Assessment:
                    return _assessmentRepository;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        private void SelectRepository([NotNull] ISubRepository<WorkflowPhase, WorkflowStep> repository)
        {
            _current = repository;
        }
    }
}
