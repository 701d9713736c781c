using JetBrains.Annotations;
using System;

using IAccessPermission = Zallabex.TrainingApp.Domain.IAccessPermission;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    ///   Implementation of an offline session.
    /// </summary>
    public sealed class OfflineSession : Domain.IUserSession
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="OfflineSession"/> class.
        /// </summary>
        /// <param name="username">
        ///   The name of the logged user.
        /// </param>
        /// <param name="fullName">
        ///   The stored full name of the user, if any.
        /// </param>
        /// <param name="organization">
        ///   The stored organization of the user, if any.
        /// </param>
        /// <param name="areSiteAvailable">
        ///   The stored flag telling whether sites are available to the user, if any.
        /// </param>
        /// <param name="isTechnicianTrainingAvailable">
        ///   The stored flag telling whether technician training is available to the user, if any.
        /// </param>
        public OfflineSession(
            [NotNull] string username, [CanBeNull] string fullName,
            [CanBeNull] string organization, [CanBeNull] string areSiteAvailable,
            [CanBeNull] string isTechnicianTrainingAvailable)
        {
            // A username is required. This session never grants access: it always reports Offline
            // with NoAccessPermission, and LogOut only raises LoggedOut.
            Username        = username ?? throw new ArgumentNullException(nameof(username));
            // The flags arrive as the stored "1"/"0" strings or null, and are passed through
            // unparsed.
            UserInformation = new OfflineUserInformation(username, fullName, organization, areSiteAvailable, isTechnicianTrainingAvailable);
        }
        /// <inheritdoc/>
        public event Action LoggedOut;
        /// <inheritdoc/>
        public IAccessPermission AccessPermission => Domain.NoAccessPermission.Instance;
        /// <inheritdoc/>
        public Domain.AuthenticationState Authenticated => Domain.AuthenticationState.Offline;
        /// <inheritdoc/>
        public Domain.IUserInformation UserInformation { get; }
        /// <inheritdoc/>
        public string Username { get; }
        /// <inheritdoc/>
        public void LogOut() => LoggedOut?.Invoke();
    }
}
