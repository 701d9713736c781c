namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a general method to control a main hardware component
    /// of a system, e.g. the X-Ray tube and receiver pair.
    /// </summary>
    /// <typeparam name="T">The position abstraction type.</typeparam>
    public interface ISystemController<in T> where T : struct
    {
        /// <summary>
        /// Controls the position of the target device.
        /// </summary>
        /// <param name="position">The position to set.</param>
        void SelectSystemPosition(T position);

        /// <summary>
        /// Recovers system state after an automated sequence.
        /// </summary>
        void ExitAutomatedSequenceMode();
    }
}
