/*
 * Exposes one command to start gathering feedback, taking no arguments and returning nothing.
 */
namespace Zallabex.TrainingApp.Domain
{
    public interface IFeedbackRequestService
    {
        void GatherFeedback();
    }
}
