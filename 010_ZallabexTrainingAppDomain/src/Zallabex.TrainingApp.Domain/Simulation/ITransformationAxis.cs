using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Extends a <see cref="IVirtualAxis"/>.
    /// </summary>
    /// <typeparam name="T">The type of the origin, e.g. a
    /// <see cref="GameObject"/>.
    /// </typeparam>
    public interface ITransformationAxis<out T> : IVirtualAxis
    {
        /// <summary>
        /// Gets the applicies axis.
        /// </summary>
        Vector3 Axis { get; }

        /// <summary>
        /// Gets the transformation origin, e.g. a <see cref="GameObject"/>.
        /// </summary>
        T Origin { get; }

        /// <summary>
        /// Gets the range,  e.g. of angles for <see cref="RotationAxis"/>.
        /// </summary>
        float Range { get; }
    }
}
