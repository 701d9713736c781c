namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a list of possible password reset results.
    /// </summary>
    public enum PasswordResetResult
    {
        /// <summary>
        /// The password was successfully reset.
        /// </summary>
        PasswordWasReset = 0,

        /// <summary>
        /// The password violates the required password policy.
        /// </summary>
        BadPassword = 1,

        /// <summary>
        /// The user has tried this too often, try again later.
        /// </summary>
        TooManyTries = 2,

        /// <summary>
        /// The code does not match.
        /// </summary>
        VerificationMismatch = 3,

        /// <summary>
        /// An unknown error occurred.
        /// </summary>
        UnknownError = 4,
    }
}
