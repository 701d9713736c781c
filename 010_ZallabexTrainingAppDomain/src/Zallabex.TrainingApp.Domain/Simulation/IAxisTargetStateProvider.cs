namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Provides the status of a target's position.
    /// </summary>
    public interface IAxisTargetStateProvider
    {
        /// <summary>
        /// One of NoTarget, NotReached or Reached for the watched target.
        /// </summary>
        AxisTargetState TargetState { get; }
    }
}
