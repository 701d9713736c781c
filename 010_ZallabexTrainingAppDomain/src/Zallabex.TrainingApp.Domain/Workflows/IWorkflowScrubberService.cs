/*
 * Requests that the workflow scrubber seek to the given float value.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowScrubberService
    {
        void SeekTo(float value);
    }
}
