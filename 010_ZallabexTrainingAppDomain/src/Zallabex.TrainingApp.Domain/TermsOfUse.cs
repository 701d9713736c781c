namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes the possible states of the user's consent to the terms of use
    /// </summary>
    public enum TermsOfUse
    {
        /// <summary>
        /// The user's consent state is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user did not agree to the terms of use.
        /// </summary>
        Rejected = 1,

        /// <summary>
        /// The user did agree to the terms of use.
        /// </summary>
        Accepted = 2
    }
}
