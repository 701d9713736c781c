namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes the application's connectivity state.
    /// </summary>
    public enum ApplicationState
    {
        /// <summary>
        /// The application is in offline mode.
        /// </summary>
        Offline = 0,

        /// <summary>
        /// The application is connected to the backend.
        /// </summary>
        Online = 1,
        /// <summary>
        /// The user is not authenticated yet: the backend's lists are not to be trusted.
        /// </summary>
        Authentication = 2
    }
}
