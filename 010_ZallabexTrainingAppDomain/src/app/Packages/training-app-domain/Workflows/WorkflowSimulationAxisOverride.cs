using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a simulation axis override.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSimulationAxisOverride
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSimulationAxisOverride" /> class.
        /// </summary>
        /// <param name="key">Axis key.</param>
        /// <param name="lockState">Locking state of the axis.</param>
        /// <param name="startPosition"><see langword="null" /> value indicates that informed value was kept unchanged.</param>
        /// <param name="targetPosition"><see langword="null" /> value indicates that informed value was kept unchanged.</param>
        /// <param name="targetMargin">Target margin.</param>
        /// <param name="inverted">Indicates whether axis stuff is inverted.</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null" />.
        /// </exception>
        public WorkflowSimulationAxisOverride(
            [NotNull] string key,
            LockState lockState,
            [CanBeNull] float? startPosition,
            [CanBeNull] float? targetPosition,
            float targetMargin,
            bool inverted
        )
        {
            // Only key is validated. targetMargin is stored as given, so a negative or NaN margin
            // passes through unchanged.
            Key = key ?? throw new ArgumentNullException(nameof(key));
            LockState = lockState;
            // Null positions stay null rather than being defaulted, so consumers can tell "keep as
            // is" from an explicit 0.
            StartPosition = startPosition;
            TargetPosition = targetPosition;
            TargetMargin = targetMargin;
            Inverted = inverted;
        }

        /// <summary>
        /// Gets a value indicating whether axis behaviour is inverted.
        /// </summary>
        public bool Inverted { get; }

        /// <summary>
        /// Gets an axis identifier.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets the lock state of the axis.
        /// </summary>
        public LockState LockState { get; }

        /// <summary>
        /// Gets a start position of the axis.<see cref="SimulationAxisController.StartPosition"/>
        /// </summary>
        [CanBeNull]
        public float? StartPosition { get; }

        /// <summary>
        /// Gets a target margin <see cref="SimulationAxisController.TargetPositionMargin"/>
        /// </summary>
        public float TargetMargin { get; }

        /// <summary>
        /// Gets a target position of the axis. <see cref="SimulationAxisController.TargetPosition"/>
        /// </summary>
        [CanBeNull]
        public float? TargetPosition { get; }
    }
}
