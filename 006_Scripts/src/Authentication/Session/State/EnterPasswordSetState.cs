/*
 * The password-set step uses the set-password layout: entering shows the given user name and
 * clears the view. On completion, only the base's password is stored.
 */
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The user enters the new password the first login asks for.
    /// </summary>
    internal sealed class EnterPasswordSetState : EnterCredentialsStateBase
    {
        [NotNull]
        private readonly string _username;

        internal EnterPasswordSetState([NotNull] string username, [NotNull] ILoginView view)
            : base(view, LoginViewConfiguration.SetPassword)
        {
            // A null user name becomes an empty string rather than throwing.
            _username = username ?? string.Empty;
        }

        protected override void OnEnter()
        {
            View.Username = _username;
            View.Clear();
        }

        internal sealed class Factory : PlaceholderFactory<string, EnterPasswordSetState>
        {
        }
    }
}
