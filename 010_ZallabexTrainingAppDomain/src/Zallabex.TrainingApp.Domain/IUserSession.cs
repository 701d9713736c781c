using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents a user's session.
    /// </summary>
    public interface IUserSession
    {
        /// <summary>
        /// Fires when the user was logged out.
        /// </summary>
        event Action LoggedOut;

        /// <summary>
        /// Gets a <see cref="IAccessPermission"/> to authenticate
        /// requests against a secure back-end.
        /// </summary>
        [NotNull]
        IAccessPermission AccessPermission { get; }

        /// <summary>
        /// Gets the current authentication state.
        /// </summary>
        AuthenticationState Authenticated { get; }

        /// <summary>
        /// Gets information about the authenticated user.
        /// </summary>
        [NotNull]
        IUserInformation UserInformation { get; }

        /// <summary>
        /// Gets the username, e.g. the user's email address.
        /// </summary>
        [NotNull]
        string Username { get; }

        /// <summary>
        /// Triggers a session logout.
        /// </summary>
        void LogOut();
    }
}
