using System;
using UniRx;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <summary>
    /// Resolves the Workflow object
    /// </summary>
    public interface IWorkflowDataResolver
    {
        /// <summary>
        /// Looks up a workflow by its key and emits its data.
        /// </summary>
        [NotNull]
        IObservable<WorkflowData> ResolveWorkflow(string workflowKey);
    }
}
