namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to request a back-navigation step.
    /// </summary>
    public interface IBackNavigationRequestService
    {
        /// <summary>
        /// Request to navigate back.
        /// </summary>
        void NavigateBack();
    }
}
