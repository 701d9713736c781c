using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides means to retrieve the installed and available
    /// version of a installable item.
    /// </summary>
    public interface IEntityVersions
    {
        /// <summary>
        /// Gets the version available on the remote system.
        /// </summary>
        /// <value>The available <see cref="Version"/>.</value>
        [NotNull]
        Version AvailableVersion { get; set; }

        /// <summary>
        /// Gets the currently installed version.
        /// </summary>
        /// <value>The installed <see cref="Version"/>.</value>
        [CanBeNull]
        Version InstalledVersion { get; set; }

        /// <summary>
        /// Gets the expected package size.
        /// </summary>
        /// <value>The size of the package in bytes.</value>
        int PackageSize { get; }

        /// <summary>
        /// Gets a value indicating whether the update is forced.
        /// </summary>
        /// <value><c>true</c> if the update must be forced.</value>
        bool ForceUpdate { get; }
    }
}
