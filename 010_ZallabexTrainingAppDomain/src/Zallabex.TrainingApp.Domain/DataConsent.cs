namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes the possible states of the user's consent to share data
    /// </summary>
    public enum DataConsent
    {
        /// <summary>
        /// The user's consent state is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user did not agree to share data.
        /// </summary>
        Rejected = 1,

        /// <summary>
        /// The user did agree to share data.
        /// </summary>
        Accepted = 2
    }
}
