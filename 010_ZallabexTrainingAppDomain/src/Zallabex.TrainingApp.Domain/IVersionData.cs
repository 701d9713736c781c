using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides simple data accessors used in version control of
    /// installable items.
    /// </summary>
    public interface IVersionData
    {
        /// <summary>
        /// Gets the application version needed for this content.
        /// </summary>
        [NotNull]
        Version AppVersion { get; }

        /// <summary>
        /// Gets the content version identifier
        /// </summary>
        [NotNull]
        Version ContentVersion { get; }

        /// <summary>
        /// Gets the expected package size.
        /// </summary>
        /// <value>The size of the package in bytes.</value>
        int PackageSize { get; }
/// <summary>
        /// Gets a value indicating whether the update is forced.
        /// Forced updates have higher priority and must be retrieved
        /// before the device can fully function.
/// </summary>
/// <value><c>true</c> if the update must be forced.</value>
/// <remarks>
/// Because this update might take some time to download,
/// it is good practice to give information about the remaining state.
/// A suitable choice is, for example, a progress-bar.
/// </remarks>
        bool ForceUpdate { get; }
    }
}
