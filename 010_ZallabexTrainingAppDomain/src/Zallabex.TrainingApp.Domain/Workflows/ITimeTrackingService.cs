namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides to calculate total training execution time.
    /// </summary>
    public interface ITimeTrackingService
    {
        /// <summary>
        /// Finish the measure tracking and return the tracked time.
        /// </summary>
        float FinishTracking();
        /// <summary>
        /// Pause the measure tracking.
        /// </summary>
        void Pause();

        /// <summary>
        /// Resume the measure tracking from the previous pause point.
        /// </summary>
        void Resume();
        
        /// <summary>
        /// Resets the stopwatch to zero time.
        /// </summary>
        void Reset();
    }
}
