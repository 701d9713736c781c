/*
 * Modes a workflow can be in: regular or assessment.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public enum WorkflowState
    {
        Regular,
        Assessment
    }
}
