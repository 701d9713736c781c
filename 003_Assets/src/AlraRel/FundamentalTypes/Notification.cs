/*
 * Carries what Notifications needs to show one message. The message is required, the label
 * defaults to NoImmediateTranslations.Instance, and duration, corner and type stay at their enum
 * defaults unless set.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.ALRAREL
{
    /// <summary> A message to be shown by the notifications component. </summary>
    public sealed class Notification
    {
        public Notification([NotNull] IImmediateTranslations message)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        public NotificationDuration Duration { get; set; }

        [NotNull]
        public IImmediateTranslations LabelText { get; set; } = NoImmediateTranslations.Instance;

        [NotNull]
        public IImmediateTranslations Message { get; }

        public ScreenCorner Position { get; set; }

        public NotificationType Type { get; set; }
    }
}
