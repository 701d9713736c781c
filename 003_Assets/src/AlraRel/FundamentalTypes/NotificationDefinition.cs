/*
 * A notification defined in the inspector that produces Notification objects. GenerateNotification
 * takes a new immediate-translation view of label and message at each call, so the texts reflect
 * the asset as it is then. Wire and Unwire pass straight to both references, which keeps their
 * Invalidated subscriptions paired.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL
{
    /// <summary> A notification as an asset defines it: translated label and message, type, duration and position. </summary>
    [Serializable]
    public sealed class NotificationDefinition
    {
        [SerializeField] private TranslationReference _label = new TranslationReference();
        [SerializeField] private TranslationReference _message = new TranslationReference();
        [SerializeField] private NotificationType _type = NotificationType.None;
        [SerializeField] private NotificationDuration _duration = NotificationDuration.Automatic;
        [SerializeField] private ScreenCorner _position = ScreenCorner.TopRight;

        [NotNull]
        public Notification GenerateNotification()
        {
            // A reference without an asset yields NoImmediateTranslations.Instance for that part.
            return new Notification(_message.ToImmediate())
            {
                Duration = _duration, LabelText = _label.ToImmediate(), Position = _position, Type = _type
            };
        }

        public void Unwire()
        {
            _label.Unwire();
            _message.Unwire();
        }

        public void Wire()
        {
            _label.Wire();
            _message.Wire();
        }
    }
}
