namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A step progress.
    /// </summary>
    public struct StepProgress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepProgress"/> struct.
        /// </summary>
        /// <param name="current">
        /// The current step index.
        /// </param>
        /// <param name="total">
        /// The total number of steps.
        /// </param>
        internal StepProgress(int current, int total)
        {
            // Neither value is checked, so Current is not bounded by Total. A default StepProgress
            // reads 0 of 0. Only this assembly can build other values.
            Current = current;
            Total = total;
        }

        /// <summary>
        /// Gets the current step index.
        /// </summary>
        /// <value>
        /// The step index.
        /// </value>
        public int Current { get; }

        /// <summary>
        /// Gets the total number of steps.
        /// </summary>
        /// <value>
        /// The steps.
        /// </value>
        public int Total { get; }
    }
}
