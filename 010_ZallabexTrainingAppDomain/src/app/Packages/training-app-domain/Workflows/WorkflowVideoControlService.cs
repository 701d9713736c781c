using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Hands the video controls' play, pause and seek requests to the video playing, and its position back.
    /// </summary>
    public sealed class WorkflowVideoControlService : IWorkflowVideoControlService, IWorkflowVideoControlNotificationService
    {
        /// <inheritdoc />
        public event Func<float> CurrentSeek;

        /// <inheritdoc />
        public event Action<bool> PlayPause;

        /// <inheritdoc />
        public event Action<float> Seeked;

        /// <inheritdoc />
        public void PlayPauseToggle(bool value) => PlayPause?.Invoke(value);

        /// <inheritdoc />
        public void SeekTo(float value) => Seeked?.Invoke(value);

        /// <summary>The normalized position of the video playing; below 0 while none plays.</summary>
        public float GetCurrentSeekPosition() => CurrentSeek?.Invoke() ?? -1f;
    }
}
