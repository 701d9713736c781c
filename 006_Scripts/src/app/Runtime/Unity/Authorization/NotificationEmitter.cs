/*
 * Generic over an enum of results: each emitted result is looked up in a notification table and,
 * where an entry exists, passed to the display.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Displays the notification that is defined for a result, if any.
    /// </summary>
    internal sealed class NotificationEmitter<T> where T : Enum
    {
        [NotNull] private readonly ResultNotificationsBase<T> _notifications;
        [NotNull] private readonly INotificationsDisplay _display;

        public NotificationEmitter([NotNull] ResultNotificationsBase<T> notifications, [NotNull] INotificationsDisplay display)
        {
            _notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
            _display = display ?? throw new ArgumentNullException(nameof(display));
        }

        internal void Emit(T result)
        {
            // A null lookup means no notification is defined for this result, so nothing is shown
            // and no error is raised.
            var notification = _notifications.GetNotification(result);
            if (notification != null)
            {
                _display.Display(notification);
            }
        }
    }
}
