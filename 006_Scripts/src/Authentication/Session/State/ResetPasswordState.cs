/*
 * Builds a small nested state machine for the password reset flow from an IResetPasswordSession.
 * The constructor creates an input state seeded with the session's username and an authentication
 * state bound to the session. It then registers three transitions: from the default entry into
 * input, from input to authentication (handing over the entered password and verification code),
 * and back to input when authentication has completed but the user is still not authenticated.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI;
using FrankenBit.Utilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;


namespace Zallabex.TrainingApp
{	
    internal sealed class ResetPasswordState : MachineStateBase
    {		
        internal ResetPasswordState
        (
            [NotNull] IResetPasswordSession session,
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] EnterPasswordResetState.Factory enterPasswordFactory,
            [NotNull] AuthenticatePasswordReset.Factory resetPasswordFactory
        )
        {		
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));				
            }

            if (sessionProvider == null)
            {
                throw new ArgumentNullException(nameof(sessionProvider));
            }

            if (enterPasswordFactory == null)
            {
                throw new ArgumentNullException(nameof(enterPasswordFactory));
            }

            if (resetPasswordFactory == null)
            {
                throw new ArgumentNullException(nameof(resetPasswordFactory));
            }

            // Both states are created once here and reused on every pass, so looping back returns
            // to the same input instance.
            var enter = enterPasswordFactory.Create(session.Username);
            var reset = resetPasswordFactory.Create(session);

            AddTransition<IState, EnterPasswordResetState>(DefaultState.Enter, enter);
            AddTransition<EnterPasswordResetState, AuthenticatePasswordReset>(enter, reset)
                .OnTransition((s, t) => t.SetCredentials(s.Password ?? throw new InvalidOperationException(), s.VerificationCode ?? throw new InvalidOperationException()));
            AddTransition<AuthenticatePasswordReset, EnterPasswordResetState>(reset, enter).When(s => s.Completed && s.UserSession.Authenticated == AuthenticationState.NotAuthenticated);
        }
		
        protected override void OnEnter()
        {	
        }

        protected override void OnExit()
        {		
        }
        
        internal sealed class Factory : PlaceholderFactory<IResetPasswordSession, ResetPasswordState>
        {
        }
    }
}
