/*
 * Acts as a predicate over workflow sub-steps: Matching returns whether a given sub-step passes
 * the filter.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowSubStepFilter
    {
        bool Matching(WorkflowSubStep step);
    }
}
