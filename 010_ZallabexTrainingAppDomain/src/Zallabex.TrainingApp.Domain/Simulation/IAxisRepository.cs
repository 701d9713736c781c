using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Provides methods to load settings for axes from a backend.
    /// </summary>
    public interface IAxisRepository
    {
        /// <summary>
        /// Gets all axes of a specified device from a backend.
        /// </summary>
        /// <param name="device">The device key.</param>
        /// <returns>The <see cref="IDeviceAxisSetup"/>.</returns>
        [NotNull]
        IObservable<IDeviceAxisSetup> GetDeviceAxisSetup([NotNull] string device);
    }
}
