using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The workflow selection list item view, which allows the selection of a workflow.
    /// </summary>
    /// <preliminary/>
    public sealed class WorkflowSelectionItemView : InstallableEntitySelectionItemViewBase<InstallableWorkflow>
    {
    }
}
