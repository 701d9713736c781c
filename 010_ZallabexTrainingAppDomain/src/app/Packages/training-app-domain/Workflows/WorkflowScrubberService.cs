using JetBrains.Annotations;
using Zenject;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents the service notifying about loading scrubber positions.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowScrubberService:IWorkflowScrubberService, IWorkflowScrubberNotificationService
    {
        /// <inheritdoc />
        public event Action<float> Seeked;

        /// <summary>
        /// Sets the scrubber position.
        /// </summary>
        /// <param name="value">Current normalized position.</param>
        public void SeekTo(float value)
        {
            // Raised synchronously on the caller's thread. With no subscribers the position is
            // dropped and nothing is kept for later listeners.
            Seeked?.Invoke(value);
        }
    }
}
