namespace Zallabex.TrainingApp
{
    using JetBrains.Annotations;
    using ALRAREL;

    /// <summary>
    /// Displays notifications to the user.
    /// </summary>
    public interface INotificationsDisplay
    {
        void Display([NotNull] Notification notification);
    }
}
