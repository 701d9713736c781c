/*
 * Submits a new password for a session that requires one, as a state polled through Completed.
 * SetPassword must precede Enter, which subscribes to the session's SetPassword observable. The
 * result handler maps the returned session to a PasswordResetResult notification and stores the
 * session, while an error only logs and stores the UnknownError sentinel.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp
{
    internal sealed class AuthenticatePasswordSet : IDisposable, IState
    {
        [NotNull] private readonly NotificationEmitter<PasswordResetResult> _notifications;
        [NotNull] private readonly ISetNewPasswordSession _session;
        [CanBeNull] private string? _password;
        [CanBeNull] private IDisposable? _subscription;
        internal IUserSession UserSession { get; private set; } = InvalidUserSession.None;

        internal AuthenticatePasswordSet([NotNull] ISetNewPasswordSession session, [NotNull] NotificationEmitter<PasswordResetResult> notifications)
        {
            _session = session;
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
            // An unset or empty password throws here, before any request is made.
            if (string.IsNullOrEmpty(_password))
            {
                throw new InvalidOperationException();
            }
            
            Completed = false;
            // Clears the outcome of a previous attempt, so Completed and UserSession describe only
            // this one.
            UserSession = InvalidUserSession.None;
            _subscription = _session.SetPassword(_password).Subscribe(HandleResult, HandleError, HandleCompletion);
        }

        public void Exit()
        {
        }

        public void Update(float deltaTime)
        {
        }

        internal void SetPassword([NotNull] string password)
        {
            _password = password ?? throw new ArgumentNullException(nameof(password));
        }

        /// <summary>
        /// Only success and BadPassword are distinguished. Any other session, such as the None
        /// sentinel or an unauthenticated one, maps to UnknownError.
        /// </summary>
        private static PasswordResetResult GetResult([NotNull] IUserSession userSession)
        {
            if (userSession.Authenticated == AuthenticationState.Authenticated)
            {
                return PasswordResetResult.PasswordWasReset;
            }

            if (userSession == InvalidUserSession.BadPassword)
            {
                return PasswordResetResult.BadPassword;
            }
            
            return PasswordResetResult.UnknownError;
        }

        private void HandleCompletion()
        {
            // Runs after the observable finishes and marks completion even if no result arrived,
            // leaving UserSession as None.
            _subscription = null;
            Completed = true;
        }

        private void HandleError([NotNull] Exception e)
        {
            Debug.LogError(e);
            UserSession = InvalidUserSession.UnknownError;
            Completed = true;
            _subscription = null;
        }

        private void HandleResult([NotNull] IUserSession userSession)
        {
            // Emits before storing, so notification listeners still see the previous UserSession.
            _notifications.Emit(GetResult(userSession));
            UserSession = userSession;
            Completed = true;
        }

        internal sealed class Factory : PlaceholderFactory<ISetNewPasswordSession, AuthenticatePasswordSet>
        {
        }
    }
}
