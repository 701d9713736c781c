/*
 * A sliding axis: the shared settings plus a direction vector, an origin point and a range, all
 * fixed at construction, with the target defaulting to null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <inheritdoc cref="ITranslationAxis" />
    public sealed class TranslationAxis : CommonAxisBase, ITranslationAxis
    {
        public TranslationAxis([NotNull] string key, float homePosition, float maximalSpeed, float acceleration,
                               float deceleration, bool loop, LockState lockState, Vector3 axis, Vector3 origin, float range,
                               [CanBeNull] AxisTarget target = null)
            : base(key, homePosition, maximalSpeed, acceleration, deceleration, loop, lockState, target)
        {
            Axis = axis;
            // Here the origin is a Vector3 point, whereas the rotation axis keeps a single float.
            Origin = origin;
            Range = range;
        }

        /// <inheritdoc />
        public Vector3 Axis { get; }

        /// <inheritdoc />
        public Vector3 Origin { get; }

        /// <inheritdoc />
        public float Range { get; }
    }
}
