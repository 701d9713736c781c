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
        Offline = 2,
        /// <summary>
        /// The session needs a second factor before it is authenticated.
        /// </summary>
        Unverified = 3,
        /// <summary>
        /// The session is authenticated but has no content assigned.
        /// </summary>
        AuthenticatedWithoutContent = 4
    }
}
