/*
 * The password-reset step fills in the user name passed to its factory and clears the view on
 * entering. On completion the base stores the new password, and this state adds the verification
 * code.
 */
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The user enters the verification code sent for a password reset and a new password.
    /// </summary>
    internal sealed class EnterPasswordResetState : EnterCredentialsStateBase
    {
        [NotNull]
        private readonly string _username;

        internal EnterPasswordResetState([NotNull] string username, [NotNull] ILoginView view)
            : base(view, LoginViewConfiguration.ResetPassword)
        {
            // A null user name becomes an empty string rather than throwing.
            _username = username ?? string.Empty;
        }

        [CanBeNull]
        internal string VerificationCode { get; private set; }

        protected override void OnEnter()
        {
            View.Username = _username;
            View.Clear();
        }

        /// <summary>
        /// Runs before the base sets Completed, so VerificationCode is ready by then.
        /// </summary>
        protected override void OnComplete() => VerificationCode = View.VerificationCode;

        internal sealed class Factory : PlaceholderFactory<string, EnterPasswordResetState>
        {
        }
    }
}
