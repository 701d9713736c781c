namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides access to a user's current terms of use consent state.
    /// </summary>
    public interface ITermsOfUseConsentProvider
    {
        /// <summary>
        /// Provides the current <see cref="TermsOfUse"/>.
        /// </summary>
        TermsOfUse TermsOfUse { get; }
    }
}
