/*
 * Two progress options for a workflow: restart or continue.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public enum WorkflowProgressOption
    {
        Restart,
        Continue
    }
}
