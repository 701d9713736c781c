/*
 * Creates a Cognito user session once the user's information has been loaded and its login
 * timestamps updated. These steps run as one observable chain, so the session is emitted only
 * after both steps succeed, and an error in either step ends the chain with that error. The access
 * token from the authentication result is wrapped in a permission object. That object's validity
 * decides the Authenticated state, and LogOut invalidates it.
 */
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;
using UniRx;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    /// <see cref="IUserSession"/> using Cognito.
    /// </summary>
    /// <remarks>
    /// A user session is automatically (on construction) fetching updated user information.
    /// That user information can be accessed via <see cref="UserInformation"/>.
    /// </remarks>
    public sealed class UserSession : IUserSession
    {
        [NotNull]
        private readonly CognitoUserInformation _information;
        [NotNull]
        private readonly CognitoAccessPermission _accessPermission;

        #region Construction

        private UserSession
        ([NotNull] string userID, [NotNull] AuthenticationResultType authentication, [NotNull] CognitoUserInformation userInformation)
        {
            _information = userInformation ?? throw new ArgumentNullException(nameof(userInformation));
            // The constructor does not check authentication for null because Create already did.
            // Only the access token is kept.
            _accessPermission = new CognitoAccessPermission(authentication.AccessToken);
            Username = userID ?? throw new ArgumentNullException(nameof(userID));
        }

        /// <summary>
        /// Create a user session from a cognito user and automatically refresh the user information.
        /// </summary>
        internal static IObservable<IUserSession> Create
        ([NotNull] CognitoUser user, [NotNull] string userID, [NotNull] AuthenticationResultType authentication)
        {
            // The checks run before the observable is built, so a null argument throws at the call
            // rather than inside the subscription.
            if (user == null) throw new ArgumentNullException(nameof(user));
            if (userID == null) throw new ArgumentNullException(nameof(userID));
            if (authentication == null) throw new ArgumentNullException(nameof(authentication));

            // Load is followed by UpdateLoginTimestamps, and the information that step emits is
            // what the new session wraps.
            return CognitoUserInformation.Load(user, userID)
                .SelectMany(information => information.UpdateLoginTimestamps())
                .Select(information => new UserSession(userID, authentication, information));
        }
        #endregion // Construction

        #region IUserSession
        public event Action LoggedOut;
        public IAccessPermission AccessPermission => _accessPermission;
        /// <summary>
        /// This value is computed on every read, so it turns NotAuthenticated as soon as the
        /// permission stops being valid, for example after LogOut.
        /// </summary>
        public AuthenticationState Authenticated => _accessPermission.IsValid ? AuthenticationState.Authenticated : AuthenticationState.NotAuthenticated;
        public IUserInformation UserInformation => _information;

        public string Username { get; }

        public void LogOut()
        {
            // The permission is invalidated before LoggedOut is raised, so handlers already see
            // NotAuthenticated. If nobody subscribed, the null-conditional invoke does nothing.
            _accessPermission.Invalidate();
            LoggedOut?.Invoke();
        }
        #endregion // IUserSession
    }
}
