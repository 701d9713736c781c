namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides access to a user's current data consent state.
    /// </summary>
    public interface IDataConsentProvider
    {
        /// <summary>
        /// Provides the current <see cref="DataConsent"/>.
        /// </summary>
        DataConsent DataConsent { get; }
    }
}
