using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// Provides a DTO-like access to setup information for a virtual,
    /// configurable device, consisting of several axes.
    /// </summary>
    public interface IDeviceAxisSetup
    {
        /// <summary>
        /// Gets the device key.
        /// </summary>
        [NotNull]
        string Key { get; }

        /// <summary>
        /// Gets the reset behavior of the device.
        /// </summary>
        DeviceResetBehavior ResetBehavior { get; }

        /// <summary>
        /// Gets all rotation axes of the device.
        /// </summary>
        [NotNull]
        IEnumerable<IRotationAxis> RotationAxes { get; }

        /// <summary>
        /// Gets all translation axes of the device.
        /// </summary>
        [NotNull]
        IEnumerable<ITranslationAxis> TranslationAxes { get; }

        /// <summary>
        /// Gets all virtual axes of the device.
        /// </summary>
        [NotNull]
        IEnumerable<IVirtualAxis> VirtualAxes { get; }
    }
}
