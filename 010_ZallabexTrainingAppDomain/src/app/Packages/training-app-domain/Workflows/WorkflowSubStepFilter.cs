namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Filter for screen step. Currently, it matches every step.
    /// </summary>
    public sealed class WorkflowSubStepFilter: IWorkflowSubStepFilter
    {
        /// <inheritdoc />
        public bool Matching(WorkflowSubStep step)
        {
            // Always true, so filtering through this type excludes nothing.
            return true;
        }
    }
}
