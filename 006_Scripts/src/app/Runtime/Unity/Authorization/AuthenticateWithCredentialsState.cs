/*
 * Logs a user in with username and password as a state. SetCredentials stores the inputs, and
 * Enter subscribes to the session provider's LogIn observable. The result handler stores the
 * returned session, emits a LoginResult classifying it and sets Completed for the owner to poll.
 * Unlike the password states, an error here also emits UnknownError, so listeners are notified on
 * failure as well as on a result.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp
{
    internal sealed class AuthenticateWithCredentialsState : IDisposable, IState
    {
        [NotNull] private readonly NotificationEmitter<LoginResult> _notifications;
        [NotNull] private readonly ISessionProvider _sessionProvider;
        [CanBeNull] private string? _password;
        [CanBeNull] private IDisposable? _subscription;
        [CanBeNull] private string? _username;
        internal IUserSession UserSession { get; private set; } = InvalidUserSession.None;

        internal AuthenticateWithCredentialsState(
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] NotificationEmitter<LoginResult> notifications)
        {
            _sessionProvider = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
            _notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
        }

        public bool Completed { get; private set; }

        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        public void Enter()
        {
            // Both inputs must be set and non-empty, or Enter throws without calling the provider.
            if (string.IsNullOrEmpty(_username))
            {
                throw new InvalidOperationException();
            }

            if (string.IsNullOrEmpty(_password))
            {
                throw new InvalidOperationException();
            }
            
            Completed = false;
            // Resets the outcome, so a second Enter does not report the previous attempt.
            UserSession = InvalidUserSession.None;
            _subscription = _sessionProvider.LogIn(_username, _password).Subscribe(HandleResult, HandleError, HandleCompletion);
        }

        public void Exit()
        {
        }

        public void Update(float deltaTime)
        {
        }

        internal void SetCredentials([NotNull] string username, [NotNull] string password)
        {
            _password = password ?? throw new ArgumentNullException(nameof(password));
            _username = username ?? throw new ArgumentNullException(nameof(username));
        }

        /// <summary>
        /// Order decides the outcome. The InvalidUsernameOrPassword sentinel is checked first, then
        /// the session's type, so a session implementing IResetPasswordSession gives
        /// RequiresPasswordReset whatever its Authenticated state. Unverified gives MFARequired
        /// before any remaining invalid session falls to UnknownError. Only sessions passing all
        /// these checks can be Offline or LoginSuccessful.
        /// </summary>
        private static LoginResult GetResult([NotNull] IUserSession session)
        {
            if (session == InvalidUserSession.InvalidUsernameOrPassword)
            {
                return LoginResult.InvalidUsernameOrPassword;
            }

            if (session is IResetPasswordSession)
            {
                return LoginResult.RequiresPasswordReset;
            }

            if (session is ISetNewPasswordSession)
            {
                return LoginResult.NeedsNewPassword;
            }
            
            if (session.Authenticated == AuthenticationState.Unverified)
            {
                return LoginResult.MFARequired;
            }
            
            if (session is InvalidUserSession)
            {
                return LoginResult.UnknownError;
            }

            if (session.Authenticated == AuthenticationState.Offline)
            {
                return LoginResult.Offline;
            }

            return LoginResult.LoginSuccessful;
        }
    
        private void HandleCompletion()
        {
            // Ends the attempt even when no result was emitted, leaving UserSession as None.
            _subscription = null;
            Completed = true;
        }

        private void HandleError(Exception e)
        {
            Debug.LogError(e);
            _notifications.Emit(LoginResult.UnknownError);
            
            Completed = true;
            UserSession = InvalidUserSession.UnknownError;
            _subscription = null;
        }

        private void HandleResult([NotNull] IUserSession userSession)
        {
            // UserSession is set before the emit, so a notification listener can read the new
            // session.
            UserSession = userSession;
            _notifications.Emit(GetResult(userSession));
            Completed = true;
        }
    }
}
