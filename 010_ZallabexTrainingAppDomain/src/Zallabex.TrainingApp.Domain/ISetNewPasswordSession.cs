using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents a <see cref="NotAuthenticated"/> <see cref="IUserSession"/>,
    /// which is, however, usable to set a new password.
    /// </summary>
    public interface ISetNewPasswordSession : IUserSession
    {
        /// <summary>
        /// Sets the new password and authenticates the session.
        /// </summary>
        /// <param name="password">The new password to set.</param>
        /// <returns>An authenticated session on success.</returns>
        [NotNull]
        IObservable<IUserSession> SetPassword([NotNull] string password);
    }
}
