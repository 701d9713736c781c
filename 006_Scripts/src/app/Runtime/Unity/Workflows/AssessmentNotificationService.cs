/*
 * Shows assessment notifications. It subscribes to step score changes in its constructor and
 * raises an alert for scores 2, 1 and 0, and it shows a success notification on demand. All texts
 * come from the AssessmentNotificationMessages asset and are shown through the notification
 * emitter.
 */
using System;
using Zallabex.ALRAREL;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    public sealed class AssessmentNotificationService : IAssessmentNotificationService
    {
        [NotNull] private readonly AssessmentNotificationMessages _messages;
        [NotNull] private readonly IAssessmentNotificationEmitter _notificationEmitter;

        public AssessmentNotificationService([NotNull] AssessmentNotificationMessages messages,
            [NotNull] IAssessmentStepScoreNotificationService notificationService,
            [NotNull] IAssessmentNotificationEmitter notificationEmitter)
        {
            if (notificationService == null)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }

            _notificationEmitter = notificationEmitter ?? throw new ArgumentNullException(nameof(notificationEmitter));
            // Uses the type's bool conversion, so a null messages asset is rejected.
            if (!messages)
            {
                throw new ArgumentNullException(nameof(messages));
            }
            
            _messages = messages;
            // This single subscription, made here, is what drives TrackScoreChanges.
            notificationService.ScoreChanged += TrackScoreChanges;
        }

        public void DisplaySuccessNotification()
        {
            _notificationEmitter.ShowNotification(_messages.SuccessTitle, _messages.SuccessMessage,
                NotificationType.Confirmation);
        }

        /// <summary>
        /// Maps the new score to a message: 2 gives the first fail alert, 1 the second, and 0 the
        /// third, shown as an Error. Any other value, such as 3 or -1, shows nothing.
        /// </summary>
        private void TrackScoreChanges(int score)
        {
            if (score == 2)
            {
                _notificationEmitter.ShowNotification(_messages.FirstFailTitle, _messages.FirstFailMessage,
                    NotificationType.Alert);
            }

            if (score == 1)
            {
                _notificationEmitter.ShowNotification(_messages.SecondFailTitle, _messages.SecondFailMessage,
                    NotificationType.Alert);
            }

            if (score == 0)
            {
                _notificationEmitter.ShowNotification(_messages.ThirdFailTitle, _messages.ThirdFailMessage,
                    NotificationType.Error);
            }
        }
    }
}
