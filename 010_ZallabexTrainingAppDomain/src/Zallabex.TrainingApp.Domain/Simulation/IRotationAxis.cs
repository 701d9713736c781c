namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Settings of an axis that rotates around <see cref="ITransformationAxis{T}.Axis"/>, from an origin angle.
    /// </summary>
    public interface IRotationAxis : ITransformationAxis<float>
    {
    }
}
