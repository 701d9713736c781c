using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents the current workflow progress.
    /// </summary>
    public sealed class WorkflowProgress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowProgress" /> class.
        /// </summary>
        /// <param name="step">Current step of overall progress.</param>
        /// <param name="subStep">Current step of the current step progress.</param>
        public WorkflowProgress(
            string step,
            string subStep
        )
        {
            // Neither value is checked, so either may be null and consumers should not assume text
            // is present.
            Step = step;
            SubStep = subStep;
        }

        /// <summary>
        /// Gets the current step of overall progress.
        /// </summary>
        public string Step { get; }

        /// <summary>
        /// Gets the current step of the current step progress.
        /// </summary>
        public string SubStep { get; }
    }
}
