namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Represents the behavior to e.g. reset a device to the beginning.
    /// </summary>
    public enum DeviceResetBehavior
    {
        /// <summary>
        /// Does not support a reset.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The position of the device is resetted.
        /// </summary>
        ResetPosition = 1
    }
}
