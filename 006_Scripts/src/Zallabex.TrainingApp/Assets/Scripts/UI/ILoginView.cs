/*
 * Contract of the login screen: user actions arrive as events, entered values are read back, and
 * callers clear, reconfigure or lock the fields.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The login UI: credentials, password reset and new password.
    /// </summary>
    public interface ILoginView : IView
    {
        event Action ForgotPassword;

        event Action Login;

        event Action SampleSitesLaunched;

        /// <summary>
        /// Only the user name can also be set from outside.
        /// </summary>
        string Username { get; set; }

        string Password { get; }

        string VerificationCode { get; }

        void Clear();

        void ConfigureFields(LoginViewConfiguration configuration);

        void EnableForgotPassword(bool value);

        void SetReadOnly(bool value);
    }
}
