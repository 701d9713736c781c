/*
 * This base state handles credential entry in the login view. Enter resets Completed, applies the
 * configuration's field layout, runs the subclass hook, unlocks the fields and listens for Login;
 * Exit undoes these steps in reverse. On Login, Complete captures the password and runs OnComplete
 * before setting Completed, so anyone reading Completed finds the subclass values already stored.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A state that lets the user enter credentials in the login view; completed when the user confirms them.
    /// </summary>
    internal abstract class EnterCredentialsStateBase : IState
    {
        [NotNull]
        protected readonly ILoginView View;

        private readonly LoginViewConfiguration _configuration;

        protected EnterCredentialsStateBase([NotNull] ILoginView view, LoginViewConfiguration configuration)
        {
            View = view ?? throw new ArgumentNullException(nameof(view));
            _configuration = configuration;
        }

        /// <summary>
        /// Reset on each Enter, so the same state can be entered and completed again.
        /// </summary>
        public bool Completed { get; private set; }

        [CanBeNull]
        internal string Password { get; private set; }

        public void Enter()
        {
            Completed = false;
            View.ConfigureFields(_configuration);
            OnEnter();
            View.SetReadOnly(false);
            // Subscribed last, so a Login cannot reach Complete before the fields are configured
            // and editable.
            View.Login += Complete;
        }

        public void Exit()
        {
            View.Login -= Complete;
            View.SetReadOnly(true);
            OnExit();
        }

        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Subclasses call this too, for other ways of finishing the state.
        /// </summary>
        protected void Complete()
        {
            Password = View.Password;
            OnComplete();
            Completed = true;
        }

        protected virtual void OnComplete()
        {
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnExit()
        {
        }
    }
}
