using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a central notification service for workflow-wide state changes.
    /// </summary>
    public sealed class WorkflowStatusService : IWorkflowStatusService
    {
        /// <inheritdoc />
        public event Action<WorkflowState> StateChanged;

        /// <inheritdoc />
        public WorkflowState CurrentState { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowStatusService" />
        /// </summary>
        /// <param name="provider">Current workflow provider.</param>
        public WorkflowStatusService([NotNull] ICurrentEntityProvider<InstallableWorkflow> provider) 
        {
            provider.Changed += HandleWorkflowChange;
        }

        /// <inheritdoc />
        public void SetStatus(WorkflowState state)
        {
            // Listeners are notified even when the state is unchanged.
            CurrentState = state;
            StateChanged?.Invoke(CurrentState);
        }

        /// <summary>
        /// Closes assessment every time a new workflow is selected.
        /// </summary>
        /// <param name="workflow">Current workflow.</param>
        private void HandleWorkflowChange(InstallableWorkflow workflow)
        {
            // Any workflow change, including one to null, drops back to Regular and notifies
            // listeners.
            SetStatus(WorkflowState.Regular);
        }
    }
}
