/*
 * Serves the phases of whichever workflow is current, asking the phase service again on each
 * GetAll call. It raises Changed whenever the current workflow changes, so listeners know to query
 * again.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// The phases of the current workflow (none while no workflow is selected); changes with the workflow.
    /// </summary>
    public sealed class CurrentWorkflowPhaseRepository : IMutableRepository<WorkflowPhase>
    {
        [NotNull] private readonly ICurrentEntityProvider<InstallableWorkflow> _workflows;
        [NotNull] private readonly IContentEntityService<InstallableWorkflow, WorkflowPhase> _phases;

        public CurrentWorkflowPhaseRepository([NotNull] ICurrentEntityProvider<InstallableWorkflow> workflows,
                                              [NotNull] IContentEntityService<InstallableWorkflow, WorkflowPhase> phases)
        {
            _workflows = workflows ?? throw new ArgumentNullException(nameof(workflows));
            _phases = phases ?? throw new ArgumentNullException(nameof(phases));
            // The workflow argument is ignored; listeners are only told to ask again.
            workflows.Changed += _ => Changed?.Invoke();
        }

        public event Action Changed;

        /// <summary>
        /// When no workflow is current, this returns a stream that completes empty rather than
        /// null.
        /// </summary>
        public IObservable<WorkflowPhase> GetAll() =>
            _workflows.Current == null ? Observable.Empty<WorkflowPhase>() : _phases.GetEntities(_workflows.Current);
    }
}
