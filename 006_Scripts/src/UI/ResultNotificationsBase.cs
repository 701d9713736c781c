/*
 * Base asset for choosing a notification from an enum result code. Subclasses supply the list of
 * mappings. GetNotification returns the notification generated by the first mapping whose result
 * matches, and the asset's Awake and OnDestroy wire and unwire every mapping's definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.ALRAREL;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Zallabex.TrainingApp
{
    public abstract class ResultNotificationsBase<T> : ScriptableObject where T : Enum
    {
        [NotNull]
        protected abstract IEnumerable<NotificationMapping> Notifications { get; }
        
        [CanBeNull]
        internal Notification GetNotification(T result)
        {
            // Returns null when no mapping matches; if several mappings share a result, only the
            // first in list order is used.
            return Notifications.FirstOrDefault(n => n.Matches(result))?.GetNotification();
        }

        private void Awake()
        {
            foreach (var notification in Notifications)
            {
                notification.Wire();
            }
        }

        private void OnDestroy()
        {
            foreach (var notification in Notifications)
            {
                notification.Unwire();
            }
        }

        [Serializable]
        protected abstract class NotificationMapping
        {
            [SerializeField]
            [Tooltip("The result code the notification is associated with.")]
            private T _result;

            [SerializeField]
            [Required]
            [Tooltip("The definition of the notification.")]
            private NotificationDefinition _notification = new NotificationDefinition();

            /// <summary>
            /// Left abstract because T is only known to be an Enum, which does not allow == between
            /// two T values.
            /// </summary>
            protected abstract bool Equals(T a, T b);

            internal bool Matches(T result)
            {
                return Equals(result, _result);
            }

            [NotNull]
            internal Notification GetNotification()
            {
                return _notification.GenerateNotification();
            }

            internal void Unwire()
            {
                _notification.Unwire();
            }
            
            internal void Wire()
            {
                _notification.Wire();
            }
        }
    }
}
