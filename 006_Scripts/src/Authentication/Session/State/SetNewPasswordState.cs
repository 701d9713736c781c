/*
 * Nested state machine for setting a new password from an ISetNewPasswordSession, shaped like the
 * reset flow but carrying only a password. An input state seeded with the username is entered
 * first. Its password is handed to the set-password authentication state, and control returns to
 * input when that state has completed without authenticating the user.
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
    internal sealed class SetNewPasswordState : MachineStateBase
    {		
        internal SetNewPasswordState
        (
            [NotNull] ISetNewPasswordSession session,
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] EnterPasswordSetState.Factory enterPasswordFactory,
            [NotNull] AuthenticatePasswordSet.Factory setPasswordFactory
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

            if (setPasswordFactory == null)
            {
                throw new ArgumentNullException(nameof(setPasswordFactory));
            }

            var enter = enterPasswordFactory.Create(session.Username);
            // Created once per machine; the loop from set back to enter reuses these same
            // instances.
            var set = setPasswordFactory.Create(session);

            AddTransition<IState, EnterPasswordSetState>(DefaultState.Enter, enter);
            AddTransition<EnterPasswordSetState, AuthenticatePasswordSet>(enter, set)
                .OnTransition((s, t) => t.SetPassword(s.Password ?? throw new InvalidOperationException()));
            // A completed attempt that leaves the user authenticated does not meet this condition,
            // so it does not go back to the input state.
            AddTransition<AuthenticatePasswordSet, EnterPasswordSetState>(set, enter).When(s => s.Completed && s.UserSession.Authenticated == AuthenticationState.NotAuthenticated);
        }
		
        protected override void OnEnter()
        {	
        }
		
        protected override void OnExit()
        {		
        }

        internal sealed class Factory : PlaceholderFactory<ISetNewPasswordSession, SetNewPasswordState>
        {
        }
    }
}
