/*
 * The regular login step: entering clears the view and listens for a forgot-password request as
 * well as the base Login. A forgot-password request completes the state with ForgotPassword set,
 * and only does so when a user name is present. ForgotPassword tells the two ways of completing
 * apart.
 */
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The user enters user name and password, or asks for a password reset.
    /// </summary>
    internal sealed class EnterUsernameAndPasswordState : EnterCredentialsStateBase
    {
        internal EnterUsernameAndPasswordState([NotNull] ILoginView view)
            : base(view, LoginViewConfiguration.RegularLogin)
        {
        }

        internal bool ForgotPassword { get; private set; }

        [CanBeNull]
        internal string Username
        {
            get => View.Username;
            // Null is written to the view as an empty string.
            set => View.Username = value ?? string.Empty;
        }

        internal void SetForgotEnabled(bool value) => View.EnableForgotPassword(value);

        protected override void OnEnter()
        {
            // Reset on every Enter, so an earlier forgot request does not carry over.
            ForgotPassword = false;
            View.Clear();
            View.ForgotPassword += HandleForgotPassword;
        }

        protected override void OnExit() => View.ForgotPassword -= HandleForgotPassword;

        private void HandleForgotPassword()
        {
            // With an empty user name the request is ignored and the state stays incomplete.
            if (string.IsNullOrEmpty(Username))
            {
                return;
            }

            ForgotPassword = true;
            Complete();
        }
    }
}
