using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents the lock state of a simulation control (joystick, button, toggle) in a simulation step.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSimulationControl
    {
        public WorkflowSimulationControl([NotNull] string key, LockState lockState)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            LockState = lockState;
        }

        /// <summary>
        /// Gets the control key.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets the lock state of the control.
        /// </summary>
        public LockState LockState { get; }
    }
}
