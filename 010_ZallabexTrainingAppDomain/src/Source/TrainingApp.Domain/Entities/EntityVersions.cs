using System;
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// The versions of an entity.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class EntityVersions : IEntityVersions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityVersions"/> class.
        /// </summary>
        /// <param name="availableVersion">
        /// The available version.
        /// </param>
        /// <param name="installedVersion">
        /// The installed version.
        /// </param>
        /// <param name="packageSize">
        /// The size of the associated content package in bytes.
        /// </param>
        /// <param name="forceUpdate">
        /// Force an update of the entity.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="availableVersion"/> is <c>null</c>.
        /// </exception>
        public EntityVersions([NotNull] Version availableVersion, [CanBeNull] Version installedVersion, int packageSize, bool forceUpdate)
        {
            // Only availableVersion is required. A null installedVersion is stored as is.
            AvailableVersion = availableVersion ?? throw new ArgumentNullException(nameof(availableVersion));
            InstalledVersion = installedVersion;
            // Size is in bytes and is not validated. The int type caps it at 2,147,483,647 bytes,
            // about 2 GB.
            PackageSize = packageSize;
            ForceUpdate = forceUpdate;
        }

        /// <inheritdoc />
        public Version AvailableVersion { get; set; }

        /// <inheritdoc />
        public Version InstalledVersion { get; set; }

        /// <inheritdoc />
        public int PackageSize { get; }

        /// <inheritdoc />
        public bool ForceUpdate { get; }
    }
}
