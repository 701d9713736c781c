using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides a useful lookup table for typical workflow-related duration estimations,
    /// including fallback estimations.
    /// </summary>
    public interface IEstimatedDurationTimeTable
    {
        /// <summary>
        /// Gets the fallback time which is used when no specific duration estimation is available.
        /// </summary>
        TimeSpan Fallback { get; }

        /// <summary>
        /// Gets the estimated duration for executing a simulation.
        /// </summary>
        TimeSpan Simulation { get; }
    }
}
