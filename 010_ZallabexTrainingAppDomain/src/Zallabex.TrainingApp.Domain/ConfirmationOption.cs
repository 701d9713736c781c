namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a list of options to confirm or cancel an action.
    /// </summary>
    public enum ConfirmationOption
    {
        /// <summary>
        /// The user has confirmed.
        /// </summary>
        Confirm = 0,

        /// <summary>
        /// The user has cancelled.
        /// </summary>
        Cancel = 1,
    }
}
