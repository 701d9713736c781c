/*
 * A rotating axis: the shared settings plus a direction vector, a single-number origin and a
 * range, all fixed at construction, with the target defaulting to null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <inheritdoc cref="IRotationAxis" />
    public sealed class RotationAxis : CommonAxisBase, IRotationAxis
    {
        public RotationAxis([NotNull] string key, float homePosition, float maximalSpeed, float acceleration,
                            float deceleration, bool loop, LockState lockState, Vector3 axis, float origin, float range,
                            [CanBeNull] AxisTarget target = null)
            : base(key, homePosition, maximalSpeed, acceleration, deceleration, loop, lockState, target)
        {
            Axis = axis;
            // Here the origin is one float, whereas the translation axis takes a point.
            Origin = origin;
            Range = range;
        }

        /// <inheritdoc />
        public Vector3 Axis { get; }

        /// <inheritdoc />
        public float Origin { get; }

        /// <inheritdoc />
        public float Range { get; }
    }
}
