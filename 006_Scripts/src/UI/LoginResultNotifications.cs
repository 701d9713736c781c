/*
 * ScriptableObject asset listing the notifications for login results. The base class reads the
 * list through Notifications, and each mapping matches a LoginResult by equality.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Zallabex.TrainingApp
{
    [CreateAssetMenu]
    public sealed class LoginResultNotifications : ResultNotificationsBase<LoginResult>
    {
        protected override IEnumerable<NotificationMapping> Notifications => _notifications;

        [SerializeField]
        [Required]
        [Tooltip("Collection of defined notifications.")]
        private List<LoginResultNotificationMapping> _notifications = new List<LoginResultNotificationMapping>();

        [Serializable]
        private sealed class LoginResultNotificationMapping : NotificationMapping
        {
            /// <summary>
            /// Compares with ==, so a mapping applies only to a result of exactly its value.
            /// </summary>
            protected override bool Equals(LoginResult a, LoginResult b) => a == b;
        }
    }
}
