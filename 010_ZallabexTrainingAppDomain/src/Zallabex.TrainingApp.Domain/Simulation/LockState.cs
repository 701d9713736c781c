namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Represents the lock state of an axis' movement.
    /// </summary>
    public enum LockState
    {
        /// <summary>
        /// The movement is unlocked.
        /// </summary>
        Unlocked = 0, 

        /// <summary>
        /// The movement is locked.
        /// </summary>
        Locked = 1
    }
}
