namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes the authentication state of an <see cref="IUserSession"/>.
    /// </summary>
    public enum AuthenticationState
    {
        /// <summary>
        /// The session is not authenticated.
        /// </summary>
        NotAuthenticated = 0,

        /// <summary>
        /// The session is authenticated.
        /// </summary>
        Authenticated = 1,

        /// <summary>
        /// The session is in offline mode.
        /// </summary>
        Offline = 2
    }
}
