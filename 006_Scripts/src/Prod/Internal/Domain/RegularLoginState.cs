using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Authentication;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The state for the regular account login with username and password.
    /// </summary>
    internal sealed class RegularLoginState : MachineStateBase
    {
        /// <summary>
        /// This stays None until one of the transitions into Exit assigns it.
        /// </summary>
        [NotNull]
        internal IUserSession UserSession { get; private set; } = InvalidUserSession.None;


        internal RegularLoginState([NotNull] ISessionProvider sessionProvider,
                                   [NotNull] EnterUsernameAndPasswordState enterCredentials,
                                   [NotNull] AuthenticateWithCredentialsState authenticate,
                                   [NotNull] IPersistentUserStorage userStorage)
        {
            // Logs every transition inside the login state.
            Transitioning += (s, t) => Debug.Log($"Regular login transitioning from {s} to {t}...");

            // A fresh ObservableState is placed in this slot for each forgot-password request.
            var forgotPassword = new StateSlot<ObservableState<IUserSession>>();

            // First of all, when we enter the login state, we go on to the enter credentials state.
            // Also, we initialize it with the username from the storage.
            AddTransition<IState, EnterUsernameAndPasswordState>(DefaultState.Enter, enterCredentials)
                .OnTransition((s, t) =>
                {
                    // The username field is prefilled from the stored UserID, not from the
                    // Username setting.
                    t.Username = userStorage.UserID;
                    t.SetForgotEnabled(true);
                });
            
            // Both this transition and the later one to authenticate start from enterCredentials,
            // and the later one has no condition of its own. The empty-username check here keeps
            // the throw below from being reached.
            AddTransition(enterCredentials, forgotPassword)
                .When(s => s.Completed && s.ForgotPassword &&
                           !string.IsNullOrEmpty(s.Username))
                .OnTransition((s, t) => t.State =
                    new ObservableState<IUserSession>(
                        sessionProvider.ForgotPassword(s.Username ?? throw new InvalidOperationException())));

            // When the request produced no session, the result is InvalidUsernameOrPassword. The
            // forgot-password path always leaves the login state and never returns to credentials.
            AddTransition(forgotPassword, DefaultState.Exit)
                .OnTransition((s, t) => UserSession = s.State?.LastValue ??
                                                      InvalidUserSession.InvalidUsernameOrPassword);

            // Otherwise we go on to the authenticate state and feed it with the credentials.
            AddTransition(enterCredentials, authenticate)
                .OnTransition((s, t) => t.SetCredentials(
                                  s.Username ?? throw new InvalidOperationException(),
                                  s.Password ?? throw new InvalidOperationException()));

            // If credentials by the user didn't work, then we leave the authenticate state and go
            // back to the enter credentials state, with the forgot password option enabled.
            AddTransition(authenticate, enterCredentials).When(AuthenticationFailed)
                .OnTransition((s, t) => t.SetForgotEnabled(true));

            // When AuthenticateWithCredentialsState is completed, we take over its user session.
            AddTransition(authenticate, DefaultState.Exit)
                .OnTransition((s, t) => UserSession = s.UserSession);

        }


        protected override void OnEnter()
        {
        }


        protected override void OnExit()
        {
        }


        /// <summary>
        /// An OfflineSession counts as a failure too, so an offline result sends the user back to
        /// the credentials state instead of exiting.
        /// </summary>
        private static bool AuthenticationFailed([NotNull] AuthenticateWithCredentialsState state)
        {
            return state.Completed && IsBadSession(state.UserSession);
        }


        private static bool IsBadSession([NotNull] IUserSession session)
        {
            return session is InvalidUserSession || session is OfflineSession;
        }
    }
}
