namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides the current state of authentication through the
    /// <see cref="Authenticated"/> property.
    /// </summary>
    public interface IAuthenticationStateProvider
    {
        /// <summary>
        /// Gets the current <see cref="AuthenticationState"/>.
        /// </summary>
        AuthenticationState Authenticated { get; }
    }
}
