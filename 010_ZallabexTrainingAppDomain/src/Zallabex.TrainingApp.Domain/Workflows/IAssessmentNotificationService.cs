/*
 * Exposes one command that shows an assessment success notification, taking and returning nothing.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IAssessmentNotificationService
    {
        void DisplaySuccessNotification();
    }
}
