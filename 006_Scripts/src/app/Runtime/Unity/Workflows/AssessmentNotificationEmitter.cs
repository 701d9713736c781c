/*
 * Turns a translated title and message into a long-lasting notification in the top-left corner and
 * passes it to the notifications display.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.ALRAREL;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    internal sealed class AssessmentNotificationEmitter : IAssessmentNotificationEmitter
    {
        [NotNull] private readonly INotificationsDisplay _notifications;

        public AssessmentNotificationEmitter([NotNull] INotificationsDisplay notifications)
        {
            _notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
        }

        public void ShowNotification([NotNull] IImmediateTranslations title,
            [NotNull] IImmediateTranslations message, NotificationType type)
        {
            _notifications.Display(BuildNotification(title, message, type));
        }

        [NotNull]
        private Notification BuildNotification([NotNull] IImmediateTranslations title,
            [NotNull] IImmediateTranslations message, NotificationType type)
        {
            // The message is the body and the title becomes the label. Only the type varies per
            // call; duration and position are fixed.
            return new Notification(message)
            {
                Duration = NotificationDuration.Long, LabelText = title, Position = ScreenCorner.TopLeft, Type = type
            };
        }
    }
}
