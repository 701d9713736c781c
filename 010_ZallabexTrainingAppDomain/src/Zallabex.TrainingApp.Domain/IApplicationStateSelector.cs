namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to set the application state.
    /// </summary>
    public interface IApplicationStateSelector
    {
        /// <summary>
        /// Sets the application state.
        /// </summary>
        /// <param name="current">The new application state.</param>
        void SetApplicationState(ApplicationState current);
    }
}
