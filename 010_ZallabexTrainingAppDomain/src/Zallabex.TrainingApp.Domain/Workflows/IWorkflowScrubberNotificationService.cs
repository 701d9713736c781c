/*
 * Raises Seeked with a float position whenever the workflow scrubber seeks.
 */
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowScrubberNotificationService
    {
        event Action<float> Seeked;
    }
}
