using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides the current <see cref="IUserSession"/> and methods
    /// to create, restore and end sessions.
    /// </summary>
    public interface ISessionProvider
    {
        /// <summary>
        /// Fires when the current session has changed.
        /// </summary>
        event Action<IUserSession> SessionChanged;

        /// <summary>
        /// Gets the current session.
        /// </summary>
        [NotNull]
        IUserSession CurrentSession { get; }

        /// <summary>
        /// Starts the password recovery for a specified user.
        /// </summary>
        /// <param name="username">The username, e.g. the user's email address.</param>
        /// <returns>A observable, which returns the resulting session.</returns>
        [NotNull]
        IObservable<IUserSession> ForgotPassword([NotNull] string username);

        /// <summary>
        /// Logs a user in.
        /// </summary>
        /// <param name="username">The username, e.g. the user's email address.</param>
        /// <param name="password">The user's password.</param>
        /// <returns>A observable, which returns the resulting session.</returns>
        [NotNull]
        IObservable<IUserSession> LogIn([NotNull] string username, [NotNull] string password);

        /// <summary>
        /// Logs the current user out.
        /// </summary>
        void LogOut();

        /// <summary>
        /// Restores a previously stored session.
        /// </summary>
        /// <returns>A observable, which returns the restored session.</returns>
        [NotNull]
        IObservable<IUserSession> RestoreSession();
    }
}
