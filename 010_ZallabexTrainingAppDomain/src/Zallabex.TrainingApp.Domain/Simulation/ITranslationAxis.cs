using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Settings of an axis that moves along <see cref="ITransformationAxis{T}.Axis"/>, from an origin point.
    /// </summary>
    public interface ITranslationAxis : ITransformationAxis<Vector3>
    {
    }
}
