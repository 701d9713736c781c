/*
 * Asset holding the notifications for password reset results. Its serialized list of mappings,
 * each pairing a PasswordResetResult with a notification definition, is what the base class
 * searches and wires.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI;
using Zallabex.ALRAREL;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Zallabex.TrainingApp
{
    [CreateAssetMenu]
    public sealed class ResetPasswordResultNotifications : ResultNotificationsBase<PasswordResetResult>
    {
        protected override IEnumerable<NotificationMapping> Notifications => _notifications;

        [SerializeField]
        [Required]
        [Tooltip("Collection of defined notifications.")]
        private List<PasswordResetResultNotificationMapping> _notifications = new List<PasswordResetResultNotificationMapping>();

        [Serializable]
        private sealed class PasswordResetResultNotificationMapping : NotificationMapping
        {
            /// <summary>
            /// Enum values can be compared with == here because the concrete type is known, which
            /// the generic base class cannot do.
            /// </summary>
            protected override bool Equals(PasswordResetResult a, PasswordResetResult b) => a == b;
        }
    }
}
