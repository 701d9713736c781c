using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents an object which signals progress for one or more
    /// <see cref="WorkflowStep"/> instances.
    /// </summary>
    public interface IWorkflowStepProgressService
    {
        /// <summary>
        /// Signals progress for one or more <see cref="WorkflowStep"/> instances.
        /// </summary>
        event Action<StepProgress> ProgressChanged;
    }
}
