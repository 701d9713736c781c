using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents the global workflow status service.
    /// </summary>
    public interface IWorkflowStatusService
    {
        /// <summary>
        /// Signals a transition to a new workflow state.
        /// </summary>
        event Action<WorkflowState> StateChanged;

        /// <summary>
        /// Gets the current <see cref="WorkflowState"/>.
        /// </summary>
        WorkflowState CurrentState { get; }

        /// <summary>
        /// Change the <see cref="WorkflowState"/> to a specified value.
        /// </summary>
        /// <param name="state">The new state.</param>
        void SetStatus(WorkflowState state);
    }
}
