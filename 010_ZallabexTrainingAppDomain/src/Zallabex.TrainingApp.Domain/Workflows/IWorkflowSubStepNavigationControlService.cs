namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides objects to control sub-step navigation.
    /// </summary>
    public interface IWorkflowSubStepNavigationControlService
    {
        /// <summary>
        /// Navigate back one sub-step in the current workflow.
        /// </summary>
        void NavigateBack();
        
        /// <summary>
        /// Navigate forth one sub-step in the current workflow.
        /// </summary>
        void NavigateForward();

        /// <summary>
        /// Determines if current phase is the last step of the current workflow.
        /// </summary>
        bool IsLastPhase();
    }
}
