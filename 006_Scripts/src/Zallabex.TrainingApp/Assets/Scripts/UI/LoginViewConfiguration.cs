namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The fields a <see cref="ILoginView"/> shows: user name and password, a new password with a verification code, or a new password.
    /// </summary>
    public enum LoginViewConfiguration
    {
        RegularLogin = 0,
        ResetPassword = 1,
        SetPassword = 2,
    }
}
