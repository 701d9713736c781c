namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides summary options.
    /// </summary>
    public enum AssessmentSummaryOption
    {
        /// <summary>
        /// The user wants to finish the workflow.
        /// </summary>
        Finish = 0, 
        
        /// <summary>
        /// The user wants to restore back to the previous step.
        /// </summary>
        Continue = 1
    }
}
