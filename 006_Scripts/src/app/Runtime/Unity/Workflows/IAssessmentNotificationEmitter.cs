/*
 * Shows a notification with a translated title and message, of the given notification type.
 */
using Zallabex.Common.Localization;
using Zallabex.ALRAREL;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp
{
    public interface IAssessmentNotificationEmitter
    {
        void ShowNotification([NotNull] IImmediateTranslations title, [NotNull] IImmediateTranslations message, NotificationType type);
    }
}
