using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Zallabex.Common.Localization;
using JetBrains.Annotations;

using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Common base implementation for data objects that can be installed.
    /// </summary>
    /// <typeparam name="TEntity"> The content entity type. </typeparam>
    [SuppressMessage("Microsoft.Design", "CA1013:OverloadOperatorEqualsOnOverloadingAddAndSubtract")]
    public abstract class InstallableEntityBase<TEntity> : IInstallableEntity, IEquatable<InstallableEntityBase<TEntity>>
        where TEntity : class, IContentEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallableEntityBase{TEntity}"/> class.
        /// </summary>
        /// <param name="entity">
        /// The entity object.
        /// </param>
        /// <param name="versions">
        /// The versions.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="entity"/> is <c>null</c>.
        /// </exception>
        protected InstallableEntityBase([NotNull] TEntity entity, [NotNull] IEntityVersions versions)
        {
            // versions is checked before entity, so with both null the exception names versions.
            if (versions == null)
            {
                throw new ArgumentNullException(nameof(versions));
            }

            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            // These values are copied once. Later changes to versions or entity do not show here.
            // Description, Title and Key are read through Entity on each access.
            AvailableVersion = versions.AvailableVersion;
            InstalledVersion = versions.InstalledVersion;
            PackageSize = versions.PackageSize;
            ARSupport = entity.ARSupport;
            Thumbnail = entity.Thumbnail;
            ForceUpdate = versions.ForceUpdate;
            ContentBusinessCategory = entity.ContentBusinessCategory;
            LicenseInformation = entity.LicenseInformation;
        }

        /// <summary>
        /// Gets a value indicating whether the entity supports AR.
        /// </summary>
        /// <value><c>true</c> if the entity supports AR; otherwise, <c>false</c>.</value>
        public bool ARSupport { get; protected set; }

        /// <summary>
        /// Gets the cached content data.
        /// </summary>
        /// <value>The cached content data.</value>
        public IContentData CachedContentData { get; protected set; }

        /// <inheritdoc />
        public Version AvailableVersion { get; set; }

        /// <inheritdoc />
        public IImmediateTranslations Description => Entity.Description;

        /// <summary>
        /// Gets the entity representation.
        /// </summary>
        /// <value>
        /// The entity object.
        /// </value>
        [NotNull]
        public TEntity Entity { get; }

        /// <inheritdoc />
        public Version InstalledVersion { get; set; }

        /// <inheritdoc />
        public int PackageSize { get; }

        /// <inheritdoc />
        public bool ForceUpdate { get; }

        /// <inheritdoc />
        public BusinessUnit ContentBusinessCategory { get; }

        /// <inheritdoc />
        public LicenseInformation LicenseInformation { get; set; }

        /// <inheritdoc />
        public string Key => Entity.Key;

        /// <summary>
        /// Gets a thumbnail asset, if applicable.
        /// </summary>
        /// <value> The thumbnail asset or <c> null </c>. </value>
        public IObservable<Texture> Thumbnail { get; protected set; }

        /// <inheritdoc />
        public IImmediateTranslations Title => Entity.Title;

        /// <inheritdoc />
        public bool Equals(InstallableEntityBase<TEntity> other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only AvailableVersion, Entity and InstalledVersion count. PackageSize, ForceUpdate,
            // license and thumbnail are ignored. AvailableVersion must be non-null here. The
            // static Equals makes two null InstalledVersions equal.
            return AvailableVersion.Equals(other.AvailableVersion) && EqualityComparer<TEntity>.Default.Equals(Entity, other.Entity) && Equals(InstalledVersion, other.InstalledVersion);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so different derived types are never equal
            // even with identical fields.
            return obj != null && (ReferenceEquals(this, obj) || obj.GetType() == GetType() && Equals((InstallableEntityBase<TEntity>)obj));
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap instead of throwing on overflow.
            unchecked
            {
                // This uses the same three fields as Equals. Both versions have public setters, so
                // changing them while the object is a hash key changes its hash.
                return ((AvailableVersion.GetHashCode() * 397) ^ EqualityComparer<TEntity>.Default.GetHashCode(Entity)) * 397 ^ (InstalledVersion != null ? InstalledVersion.GetHashCode() : 0);
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Gives "pump 1.2 (1.3)" when installed and "pump (1.3)" when not, with installed
            // first and available in brackets.
            return InstalledVersion != null
                ? $"{Key} {InstalledVersion} ({AvailableVersion})"
                : $"{Key} ({AvailableVersion})";
        }
    }
}
