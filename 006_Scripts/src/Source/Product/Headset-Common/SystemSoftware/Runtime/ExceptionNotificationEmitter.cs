namespace Zallabex.TrainingApp
{
    using System;
    using Common.Localization;
    using Domain;
    using JetBrains.Annotations;
    using ALRAREL;

    /// <summary>
    /// Notifies the user of an exception, in the translation the scene defines for it or with its message.
    /// </summary>
    internal sealed class ExceptionNotificationEmitter : IExceptionNotificationEmitter
    {
        [NotNull] private readonly INotificationsDisplay _notifications;
        [NotNull] private readonly IExceptionTranslationDictionary _translations;

        public ExceptionNotificationEmitter([NotNull] INotificationsDisplay notifications, [NotNull] IExceptionTranslationDictionary translations)
        {
            _notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public void EmitNotification(Exception exception)
        {
            var message = _translations.GetTranslation(exception) ?? new StaticImmediateText(exception.Message);
            _notifications.Display(new Notification(message) { Type = NotificationType.Alert, Duration = NotificationDuration.Long });
        }
    }
}
