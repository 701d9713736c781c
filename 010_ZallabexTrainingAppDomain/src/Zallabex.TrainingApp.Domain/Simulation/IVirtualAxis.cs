using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Provides an accessor to settings related to a virtual axis -
    /// accessible through two positions, a minimum and a maximum.
    /// </summary>
    public interface IVirtualAxis
    {
        /// <summary>
        /// Gets the speed at which the axis accelerates from stopped
        /// to maximum speed, e.g. for 100 degrees per second/per second.
        /// </summary>
        float Acceleration { get; }

        /// <summary>
        /// Gets the speed at which the axis decelerates from maximum speed
        /// to stop, e.g. for 100 degrees per second/per second.
        /// </summary>
        float Deceleration { get; }

        /// <summary>
        /// Gets the home position of the axis.
        /// </summary>
        float HomePosition { get; }

        /// <summary>
        /// Gets the axis key.
        /// </summary>
        [NotNull]
        string Key { get; }

        /// <summary>
        /// Gets the available movement restriction of the axis.
        /// </summary>
        LockState LockState { get; }

        /// <summary>
        /// Gets a value indicating whether the axis loops.
        /// </summary>
        /// <remarks>
        /// Axes that don't loop are considered linear. Linear axes will need
        /// some time to decelerate from their maximum speed down to zero,
        /// unlike looping axes that can change desired motion
        /// seamlessly as the player releases or reverts controls.
        /// </remarks>
        bool Loop { get; }

        /// <summary>
        /// Gets the maximum speed of the axis.
        /// </summary>
        float MaximalSpeed { get; }

        /// <summary>
        /// Gets the position of the axis to which it should
        /// move on simulation start.
        /// </summary>
        float StartPosition { get; }

        /// <summary>
        /// Gets the target position.
        /// </summary>
        [CanBeNull]
        AxisTarget Target { get; }
    }
}
