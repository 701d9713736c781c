/*
 * Holds one icon sprite per notification type and exposes them through a try-get lookup. It
 * derives directly from ScriptableObject, so it has no Fundamentals reference and raises no
 * StyleUpdated event.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Notification Type Icons")]
    internal sealed class NotificationTypeIcons : ScriptableObject
    {
        [SerializeField, Required, Tooltip("Icon for the confirmation notification type.")]
        private Sprite _confirmationIcon;

        [SerializeField, Required, Tooltip("Icon for the alert notification type.")]
        private Sprite _alertIcon;

        [SerializeField, Required, Tooltip("Icon for the error notification type.")]
        private Sprite _errorIcon;

        /// <summary>
        /// None always returns false with a null icon. The other three return their sprite and
        /// report true only when that sprite is assigned, using Unity's overloaded null check, so a
        /// missing icon reports false instead of failing. Values outside the enum throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal bool TryGetIcon(NotificationType type, out Sprite icon)
        {
            switch (type)
            {
                case NotificationType.None:
                    icon = null;
                    return false;
                case NotificationType.Confirmation:
                    icon = _confirmationIcon;
                    return _confirmationIcon != null;
                case NotificationType.Alert:
                    icon = _alertIcon;
                    return _alertIcon != null;
                case NotificationType.Error:
                    icon = _errorIcon;
                    return _errorIcon != null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
