namespace Zallabex.TrainingApp
{
    using System;
    using JetBrains.Annotations;
    using ALRAREL;
    using ALRAREL.Components;
    using UnityEngine;
    using UniRx;

    /// <summary>
    /// Notifications that synchronize posting of notifications with the Unity main thread.
    /// </summary>
    internal sealed class SynchronizedNotifications
        : IDisposable, INotificationsDisplay
    {
        private readonly IObserver<Notification> _observer;
        private readonly IDisposable _subscription;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedNotifications"/> class.
        /// </summary>
        /// <param name="notifications"> The notifications component that should be wrapped. </param>
        internal SynchronizedNotifications([NotNull] Notifications notifications)
        {
            if (notifications == null)
            {
                throw new ArgumentNullException(nameof(notifications));
            }

            var subject = new Subject<Notification>();

            _observer = subject;
            // ObserveOnMainThread moves delivery to Unity's main thread. Display may be called
            // from any thread, and the notification shows on a later frame.
            _subscription = subject.ObserveOnMainThread().Subscribe(notifications.Display);
        }

        /// <summary>
        /// Displays the given notification.
        /// </summary>
        /// <param name="notification"> The notification that should be displayed. </param>
        public void Display(Notification notification)
        {
            // Null is rejected here, on the caller's thread, rather than failing later on the main
            // thread.
            _observer.OnNext(notification ?? throw new ArgumentNullException(nameof(notification)));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Ends delivery. Later Display calls go into the subject but are never shown.
            _subscription.Dispose();
        }
    }
}
