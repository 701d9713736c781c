using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using Amazon.Runtime.Internal;
using JetBrains.Annotations;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UniRx;

using IAccessPermission  = Zallabex.TrainingApp.Domain.IAccessPermission;
using IResetPasswordUser = Zallabex.TrainingApp.Domain.IResetPasswordSession;
using ISessionProvider   = Zallabex.TrainingApp.Domain.ISessionProvider;
using ISetNewPasswordUser = Zallabex.TrainingApp.Domain.ISetNewPasswordSession;
using IUserSession       = Zallabex.TrainingApp.Domain.IUserSession;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    ///   Log-in provider that authenticates users through the AWS Cognito API.
    /// </summary>
    public sealed partial class CognitoSessionProvider : ISessionProvider
    {
        static CognitoSessionProvider()
        {
            // A static constructor runs once, before the first instance is created. The AWS SDK's
            // Unity initializer is therefore attached before any Cognito client below is built.
            UnityInitializer.AttachToGameObject(new GameObject("AWS"));
        }
        private readonly CognitoUserPool _userPool;
        [NotNull]
        private readonly Domain.IPersistentUserStorage _userStorage;
        /// <inheritdoc/>
        public IUserSession CurrentSession { get; private set; } =
            Domain.InvalidUserSession.None;
        /// <inheritdoc/>
        public event Action<IUserSession> SessionChanged;
        /// <summary>
        ///   Initializes a new instance of the <see cref="CognitoSessionProvider"/> class.
        /// </summary>
        /// <param name="configuration">
        ///   The reference to the configuration that holds the settings required to initialize the
        ///   provider.
        /// </param>
        /// <param name="userStorage">
        ///   The store for persistent authentication data.
        /// </param>
        internal CognitoSessionProvider(
            [NotNull] ICognitoConfiguration configuration,
            [NotNull] Domain.IPersistentUserStorage userStorage)
        {
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));
            var region         = RegionEndpoint.GetBySystemName(configuration.Region);
            // No AWS account keys are used. The user pool calls authenticate through the user's
            // password or refresh token instead.
            var credentials    = new AnonymousAWSCredentials();
            var cognitoProvider = new AmazonCognitoIdentityProviderClient(credentials, region);
            _userPool =
                new CognitoUserPool(
                    configuration.PoolID, configuration.ClientID, cognitoProvider, configuration.Secret);
            _userStorage =
                userStorage ?? throw new ArgumentNullException(nameof(userStorage));
        }
        /// <inheritdoc/>
        public IObservable<IUserSession> ForgotPassword(string username)
        {
            var user = _userPool.GetUser(username);
            return
                HandleWithErrors(
                    user,
                    from result in user.ForgotPasswordAsync().ToObservable()
                    select new ResetPasswordSession(this, user));
        }
        /// <inheritdoc/>
        public IObservable<IUserSession> LogIn(string username, string password)
        {
            var user    = _userPool.GetUser(username);
            var session = user.StartWithSrpAuthAsync(new InitiateSrpAuthRequest { Password = password });
            // The pool user's UserID is what HandleResponse stores as the user ID when the login
            // succeeds.
            return HandleWithErrors(user, user.UserID, session);
        }
        /// <inheritdoc/>
        public void LogOut() => CurrentSession.LogOut();
        /// <inheritdoc/>
        public IObservable<IUserSession> RestoreSession()
        {
            // There is no need to restore the access token if the user is already logged in.
            if (CurrentSession.Authenticated == Domain.AuthenticationState.Authenticated)
            {
                // Because the session is already valid, there is no need to send login notifications.
                return Observable.Return(CurrentSession);
            }
            var username = _userStorage.Username;
            var userID   = _userStorage.UserID;
            var token    = _userStorage.RefreshToken;
            // Without a stored username and refresh token there is nothing to restore. The current
            // session is returned without any network call or SessionChanged notification.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(token))
            {
                return Observable.Return(CurrentSession);
            }
            var user = _userPool.GetUser(username);
            // Only the stored refresh token is supplied. The ID token is left null, and the times
            // are set to now and one day ahead.
            user.SessionTokens =
                new CognitoUserSession(userID, null, _userStorage.RefreshToken, DateTime.UtcNow, DateTime.UtcNow.AddDays(1));
            var session = new InitiateRefreshTokenAuthRequest { AuthFlowType = AuthFlowType.REFRESH_TOKEN };
            return HandleWithErrors(user, userID, user.StartWithRefreshTokenAuthAsync(session));
        }
        /// <summary>
        ///   Should be called every time user starts active session to keep refresh
        ///   token until you log-out.
        /// </summary>
        private void StoreValidSession([NotNull] IUserSession session)
        {
            // Error sessions that report NotAuthenticated leave the current session in place, so a
            // failed attempt does not end a working one. Reset and set-password sessions are the
            // exception because the user has to act on them.
            if (session.Authenticated != Domain.AuthenticationState.NotAuthenticated
                || session is ResetPasswordSession
                || session is SetPasswordSession)
            {
                SetCurrentSession(session);
            }
        }
        /// <summary>
        ///   Maps an exception to the session that represents the corresponding error state.
        /// </summary>
        /// <remarks>
        ///   At present there is no API to identify the possible errors returned by Cognito, so this
        ///   method needs to be adjusted manually.
        /// </remarks>
        [NotNull]
        private IUserSession HandleError([NotNull] CognitoUser user, [NotNull] Exception error)
        {
            // Each exception type maps to exactly one result, and the first matching check wins.
            if (error is NotAuthorizedException) return Domain.InvalidUserSession.InvalidUsernameOrPassword;
            if (error is PasswordResetRequiredException) return new ResetPasswordSession(this, user);
            if (error is HttpErrorResponseException) return Domain.InvalidUserSession.UnknownError;
            if (error is InvalidParameterException) return Domain.InvalidUserSession.BadPassword;
            if (error is ExpiredCodeException) return Domain.InvalidUserSession.InvalidVerificationCode;
            if (error is CodeMismatchException) return Domain.InvalidUserSession.InvalidVerificationCode;
            if (error is LimitExceededException) return Domain.InvalidUserSession.TooManyTries;
            // A TimeoutException comes from the five-second Timeout in HandleWithErrors. The user
            // then continues offline with the profile data kept in storage, preferring the stored
            // user ID.
            if (error is TimeoutException)
            {
                return new OfflineSession(
                    _userStorage.UserID ?? user.UserID,
                    _userStorage.FullName,
                    _userStorage.Organization,
                    _userStorage.AreSitesAvailable,
                    _userStorage.IsTechnicianTrainingAvailable);
            }
            // An unknown user is reported the same way as a wrong password.
            if (error is UserNotFoundException) return Domain.InvalidUserSession.InvalidUsernameOrPassword;
            // Every unlisted exception becomes UnknownError, so the returned observable completes
            // with a session rather than erroring.
            return Domain.InvalidUserSession.UnknownError;
        }
        [NotNull]
        private IObservable<IUserSession> HandleResponse(
            [NotNull] CognitoUser user, string userID, [NotNull] AuthFlowResponse response)
        {
            var result = response.AuthenticationResult;
            // A response without tokens carries a challenge. Only NEW_PASSWORD_REQUIRED is
            // handled; any other challenge becomes UnknownError.
            if (result == null)
            {
                var userSession =
                    response.ChallengeName == ChallengeNameType.NEW_PASSWORD_REQUIRED
                        ? (IUserSession)new SetPasswordSession(this, user, response.SessionID)
                        : Domain.InvalidUserSession.UnknownError;
                return Observable.Return(userSession);
            }
            // When the response has no new refresh token, as in a refresh-token sign-in, the
            // stored one is kept.
            if (result.RefreshToken != null) _userStorage.RefreshToken = result.RefreshToken;
            // The IDs are stored before the user details load, so they stay written even if
            // UserSession.Create fails afterwards.
            _userStorage.UserID   = userID;
            _userStorage.Username = user.Username;
            // Updates user's information when the login is accepted.
            return
                UserSession
                .Create(user, userID, result)
                .Do(UpdateStoredData);
        }
        private void HandleLogOut()
        {
            // Clearing the refresh token means RestoreSession cannot sign back in. Username and
            // UserID are left in storage.
            _userStorage.FullName                     = null;
            _userStorage.Organization                 = null;
            _userStorage.AreSitesAvailable            = null;
            _userStorage.IsTechnicianTrainingAvailable = null;
            _userStorage.RefreshToken                 = null;
            SetCurrentSession(Domain.InvalidUserSession.None);
        }
        /// <summary>
        ///   Processes a login response and update the login session according to the result.
        /// </summary>
        [NotNull]
        private IObservable<IUserSession> HandleWithErrors(
            [NotNull] CognitoUser user, string userID, [NotNull] Task<AuthFlowResponse> response)
        {
            // The five-second limit covers both the Cognito call and the details loading in
            // HandleResponse. When it expires, HandleError turns the failure into an
            // OfflineSession.
            var session =
                response
                    .ToObservable()
                    .SelectMany(r => HandleResponse(user, userID, r))
                    .Timeout(TimeSpan.FromSeconds(5));
            // Both overloads end here, so every path maps errors and stores the outcome the same
            // way.
            return HandleWithErrors(user, session);
        }
        /// <summary>
        ///   Handles the errors carried by the results of a Cognito API call.
        /// </summary>
        [NotNull]
        private IObservable<IUserSession> HandleWithErrors(
            [NotNull] CognitoUser user, [NotNull] IObservable<IUserSession> session) =>
                session
                    .Catch((Exception e) => Observable.Return(HandleError(user, e)))
                    .Do(StoreValidSession);
        /// <summary>
        ///   Updates information about the user that is persisted, so it can be restored after the
        ///   application is closed.
        /// </summary>
        private void UpdateStoredData([NotNull] IUserSession session)
        {
            _userStorage.FullName                      = session.UserInformation.FullName;
            _userStorage.Organization                  = session.UserInformation.Organization;
            // The flags are persisted as "1" or "0" strings and later handed to OfflineSession in
            // that form.
            _userStorage.AreSitesAvailable             = session.UserInformation.AreSitesAvailable ? "1" : "0";
            _userStorage.IsTechnicianTrainingAvailable = session.UserInformation.IsTechnicianTrainingAvailable ? "1" : "0";
        }
        /// <summary>
        ///   Sets the current login session and triggers a change event.
        /// </summary>
        private void SetCurrentSession([NotNull] IUserSession session)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));
            // Storing the same instance again, as happens when ResetPassword's nested LogIn has
            // already stored it, changes nothing and fires no event.
            if ((object)session == CurrentSession) return;
            // The handler is removed before LogOut. Otherwise the old session's LoggedOut would
            // run HandleLogOut, clearing storage and re-entering this method.
            CurrentSession.LoggedOut -= HandleLogOut; // Avoid logging out while updating.
            CurrentSession.LogOut();                  // Ensures log out of previous session notifications.
            // CurrentSession is replaced before SessionChanged fires, so handlers already see the
            // new session.
            CurrentSession = session;
            // Logging out from an invalid session does not trigger any notification.
            if (session is not Domain.InvalidUserSession) CurrentSession.LoggedOut += HandleLogOut;
            SessionChanged?.Invoke(session);
        }
        /// <summary>
        ///   Implementation of the login state when the account is require to reset its password.
        /// </summary>
        /// <remarks>
        ///   This account cannot be logged in without giving it a new password through an
        ///   <see cref="IResetPasswordUser"/>.
        /// </remarks>
        private sealed partial class ResetPasswordSession : IResetPasswordUser
        {
            [NotNull]
            private readonly CognitoSessionProvider _provider;
            [NotNull]
            private readonly CognitoUser _user;
            /// <inheritdoc/>
            public event Action LoggedOut;
            /// <inheritdoc/>
            IAccessPermission IUserSession.AccessPermission =>
                Domain.NoAccessPermission.Instance;
            /// <inheritdoc/>
            public Domain.AuthenticationState Authenticated =>
                Domain.AuthenticationState.NotAuthenticated;
            /// <inheritdoc/>
            Domain.IUserInformation IUserSession.UserInformation { get; }
            /// <inheritdoc/>
            public string Username => _user.UserID;
            /// <inheritdoc/>
            void IUserSession.LogOut() => LoggedOut?.Invoke();
            /// <inheritdoc/>
            public IObservable<IUserSession> ResetPassword(string password, string verificationCode)
            {
                // Once the code is confirmed, the user is logged in with the new password. Errors
                // from either step are mapped by HandleError for this user.
                return
                    _provider.HandleWithErrors(
                        _user,
                        _user
                        .ConfirmForgotPasswordAsync(verificationCode, password)
                        .ToObservable()
                        .SelectMany(_ => _provider.LogIn(Username, password)));
            }
        }
        /// <summary>
        ///   Implementation of the login state when the account is require to set a new password.
        /// </summary>
        /// <remarks>
        ///   This account cannot be logged in without giving it a new password through an
        ///   <see cref="ISetNewPasswordUser"/>.
        /// </remarks>
        private sealed partial class SetPasswordSession : ISetNewPasswordUser
        {
            [NotNull]
            private readonly CognitoSessionProvider _provider;
            [NotNull]
            private readonly string _sessionID;
            [NotNull]
            private readonly CognitoUser _user;
            /// <inheritdoc/>
            public event Action LoggedOut;
            /// <inheritdoc/>
            IAccessPermission IUserSession.AccessPermission =>
                Domain.NoAccessPermission.Instance;
            /// <inheritdoc/>
            public Domain.AuthenticationState Authenticated =>
                Domain.AuthenticationState.NotAuthenticated;
            /// <inheritdoc/>
            Domain.IUserInformation IUserSession.UserInformation { get; }
            /// <inheritdoc/>
            public string Username => _user.UserID;
            /// <inheritdoc/>
            void IUserSession.LogOut() => LoggedOut?.Invoke();
            /// <inheritdoc/>
            public IObservable<IUserSession> SetPassword(string password)
            {
                // The session ID links this answer to the NEW_PASSWORD_REQUIRED challenge that
                // created this session.
                var status =
                    new RespondToNewPasswordRequiredRequest
                    { 
                        SessionID   = _sessionID,
                        NewPassword = password
                    };
                // On success the response goes through HandleResponse, which stores the tokens and
                // user ID like a normal login.
                return
                    _provider.HandleWithErrors(
                        _user, _user.UserID, _user.RespondToNewPasswordRequiredAsync(status));
            }
        }
    }
}
