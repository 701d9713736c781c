using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to change the current Training Configuration.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Fired when the current training configuration changes.
        /// </summary>
        event Action<bool> ConfigChanged;
        /// <summary>
        /// Fired when the current training configuration is set at runtime, 
        /// before the actual config is applied.
        /// </summary>
        event Action ConfigSet;

        /// <summary>
        /// Updates the training configuration
        /// to prepare the simulation for the Magnus table
        /// </summary>
        void EnableMagnusTable();

        /// <summary>
        /// Updates the training configuration back to the default
        /// state to configure the simulation for the default table
        /// </summary>
        void DisableMagnusTable();

        /// <summary>
        /// Gets the current training configuration.
        /// </summary>
        /// <returns>
        /// The current <see cref="CurrentTableType"/>.
        /// </returns>
        CurrentTableType GetCurrentTableType();

        /// <summary>
        /// Sets the current training configuration.
        /// </summary>
        /// <param name="currentTableType">
        /// Current <see cref="CurrentTableType"/> to be set.
        /// </param>
        void SetCurrentTableType(CurrentTableType currentTableType);
    }
}
