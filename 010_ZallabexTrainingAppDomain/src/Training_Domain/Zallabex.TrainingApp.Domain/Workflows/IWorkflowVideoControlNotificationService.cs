/*
 * Events carrying play/pause and seek requests, and a callback that supplies the current seek
 * position.
 */
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowVideoControlNotificationService
    {
        event Func<float> CurrentSeek;
        event Action<bool> PlayPause;
        event Action<float> Seeked;
    }
}
