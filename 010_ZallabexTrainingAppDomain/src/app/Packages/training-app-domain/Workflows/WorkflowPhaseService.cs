using JetBrains.Annotations;
using System;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides workflow phases.
    /// </summary>
    public sealed class WorkflowPhaseService: IContentEntityService<InstallableWorkflow, WorkflowPhase>
    {
        /// <summary>
        /// Reference to phase repository.
        /// </summary>
        [NotNull]
        private readonly ISubRepository<InstallableWorkflow,WorkflowPhase> _workflowPhases;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPhaseService" /> class.
        /// </summary>
        /// <param name="workflowPhases">Reference to phase repository.</param>
        /// <exception cref="ArgumentNullException"><paramref name="workflowPhases"/> is <see langword="null" />.</exception>
        public WorkflowPhaseService([NotNull] ISubRepository<InstallableWorkflow, WorkflowPhase> workflowPhases) 
        {
            // Fails at construction rather than on the first GetEntities call.
            _workflowPhases = workflowPhases ?? throw new ArgumentNullException(nameof(workflowPhases));
        }

        /// <inheritdoc />
        public IObservable<WorkflowPhase> GetEntities(InstallableWorkflow parent)
        {
            // No filtering or caching here: each call returns the repository's stream for the
            // given workflow as is.
            return _workflowPhases.GetAll(parent);
        }
    }
}
