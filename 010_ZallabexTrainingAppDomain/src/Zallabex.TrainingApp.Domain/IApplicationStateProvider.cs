namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides the current application state through
    /// the <see cref="Current"/> property.
    /// </summary>
    public interface IApplicationStateProvider
    {
        /// <summary>
        /// Gets the current application state.
        /// </summary>
        ApplicationState Current { get; }
    }
}
