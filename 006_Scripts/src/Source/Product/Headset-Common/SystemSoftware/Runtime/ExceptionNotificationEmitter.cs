/*
 * Turns an exception into a long-lasting alert notification. The message comes from the
 * translation dictionary, or from the exception's own message when no mapping knows the exception.
 * The title comes from the error/title label.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Common.Localization;
    using Domain;
    using JetBrains.Annotations;
    using ALRAREL;

    /// <summary>
    /// Notifies the user of an exception, in the translation the scene defines for it or with its message, under the
    /// translated error title.
    /// </summary>
    internal sealed class ExceptionNotificationEmitter : IExceptionNotificationEmitter
    {
        [NotNull] private readonly INotificationsDisplay _notifications;
        [NotNull] private readonly IExceptionTranslationDictionary _translations;
        [NotNull] private readonly Translations _labels;

        public ExceptionNotificationEmitter([NotNull] INotificationsDisplay notifications, [NotNull] IExceptionTranslationDictionary translations,
                                            [NotNull] Translations labels)
        {
            _notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _labels = labels ?? throw new ArgumentNullException(nameof(labels));
        }

        public void EmitNotification(Exception exception)
        {
            // The raw exception message is the fallback, so an exception with no mapping still
            // shows its text, untranslated.
            var message = _translations.GetTranslation(exception) ?? new StaticImmediateText(exception.Message);
            var title = _labels.GetTranslations(new TranslationKey("error/title"));
            _notifications.Display(new Notification(message) { LabelText = title, Type = NotificationType.Alert, Duration = NotificationDuration.Long });
        }
    }
}
