/*
 * Drives a password reset with a verification code as a state. The owner calls SetCredentials,
 * then Enter subscribes to the session's reset observable. The result handler maps the returned
 * user session to a PasswordResetResult notification, stores the session and sets Completed, which
 * the owner polls. An error logs, stores the UnknownError sentinel and completes without emitting
 * a notification.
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
    internal sealed class AuthenticatePasswordReset : IDisposable, IState
    {
        [NotNull] private readonly NotificationEmitter<PasswordResetResult> _notifications;
        [NotNull] private readonly IResetPasswordSession _session;
        [CanBeNull] private string? _password;
        [CanBeNull] private IDisposable? _subscription;
        /// <summary>
        /// Starts as the None sentinel and is reset to it on every Enter, so a session from an
        /// earlier attempt is not read as this attempt's outcome.
        /// </summary>
        internal IUserSession UserSession { get; private set; } = InvalidUserSession.None;
        private string? _verificationCode;

        internal AuthenticatePasswordReset([NotNull] IResetPasswordSession session, [NotNull] NotificationEmitter<PasswordResetResult> notifications)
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
            // SetCredentials must run first; a missing or empty password or code makes Enter throw
            // before any request is sent.
            if (string.IsNullOrEmpty(_password))
            {
                throw new InvalidOperationException();
            }

            if (string.IsNullOrEmpty(_verificationCode))
            {
                throw new InvalidOperationException();
            }
            Completed = false;
            UserSession = InvalidUserSession.None;
            _subscription = _session.ResetPassword(_password, _verificationCode).Subscribe(HandleResult, HandleError, HandleCompletion);
        }

        public void Exit()
        {
        }

        public void Update(float deltaTime)
        {
        }

        internal void SetCredentials([NotNull] string password, [NotNull] string verificationCode)
        {
            _password = password ?? throw new ArgumentNullException(nameof(password));
            _verificationCode = verificationCode ?? throw new ArgumentNullException(nameof(verificationCode));
        }

        /// <summary>
        /// Checks run in order. An authenticated session means success whatever else it is;
        /// otherwise the session is matched against the InvalidUserSession sentinels. For example,
        /// the TooManyTries sentinel gives TooManyTries, and anything unmatched, including None,
        /// gives UnknownError.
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

            if (userSession == InvalidUserSession.TooManyTries)
            {
                return PasswordResetResult.TooManyTries;
            }

            if (userSession == InvalidUserSession.InvalidVerificationCode)
            {
                return PasswordResetResult.VerificationMismatch;
            }
            
            return PasswordResetResult.UnknownError;
        }

        private void HandleCompletion()
        {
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
            // The notification is emitted before UserSession is updated, so a listener reading
            // UserSession during the emit still sees None.
            _notifications.Emit(GetResult(userSession));
            UserSession = userSession;
            Completed = true;
        }

        /// <summary>
        /// Zenject factory whose create argument is the reset session; the notification emitter
        /// comes from the container.
        /// </summary>
        internal sealed class Factory : PlaceholderFactory<IResetPasswordSession, AuthenticatePasswordReset>
        {
        }
    }
}
