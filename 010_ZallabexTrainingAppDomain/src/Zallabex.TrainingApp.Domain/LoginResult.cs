namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a list of possible login results.
    /// </summary>
    public enum LoginResult
    {
        /// <summary>
        /// The login was successful.
        /// </summary>
        LoginSuccessful = 0,

        /// <summary>
        /// The user provided an invalid username or password.
        /// </summary>
        InvalidUsernameOrPassword = 1,

        /// <summary>
        /// The user has to set a new password.
        /// </summary>
        NeedsNewPassword = 2,

        /// <summary>
        /// The user requires a password reset.
        /// </summary>
        RequiresPasswordReset = 3,

        /// <summary>
        /// The user is offline and the session did not load.
        /// </summary>
        Offline = 4,

        /// <summary>
        /// An unknown error occurred.
        /// </summary>
        UnknownError = 5,
        /// <summary>
        /// The user has to confirm the login with a second factor.
        /// </summary>
        MFARequired = 6
    }
}
