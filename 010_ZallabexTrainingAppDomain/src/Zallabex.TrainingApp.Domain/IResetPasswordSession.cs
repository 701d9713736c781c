using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Initiated a session to reset a exist user's password and represents
    /// a <see cref="NotAuthenticated"/> <see cref="IUserSession"/>.
    /// </summary>
    public interface IResetPasswordSession : IUserSession
    {
        /// <summary>
        /// Reset the associated user's password.
        /// </summary>
        /// <param name="password">The new passowrd to set.</param>
        /// <param name="verificationCode">The password reset verification code.</param>
        /// <returns>A observable, which returns an <see cref="Authenticated"/>
        /// session on success.</returns>
        [NotNull]
        IObservable<IUserSession> ResetPassword([NotNull] string password, [NotNull] string verificationCode);
    }
}
