using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a repository for workflow overview block information.
    /// </summary>
    public interface IWorkflowOverviewRepository
    {
        /// <summary>
        /// Retrieves the overview of a specific workflow.
        /// </summary>
        /// <returns>A WorkflowOverview wrapping the relevant information.</returns>
        [NotNull]
        IObservable<WorkflowOverviewPage> GetOverviewPages([NotNull] InstallableWorkflow workflow);
    }
}
