using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// Represents a training exercise for an installable product.
    /// </summary>
    public sealed class Training : IContentEntity, IEquatable<Training>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Training"/> class.
        /// </summary>
        /// <param name="product">The owning <see cref="InstallableProduct"/>.</param>
        /// <param name="key">The key of the training exercise.</param>
        /// <param name="title">The title of the training exercise.</param>
        /// <param name="description">The description of the training exercise.</param>
        /// <param name="scene">The scene that represents the training exercise.</param>
        /// <param name="thumbnail">The thumbnail of the training exercise.</param>
        /// <param name="arSupport">Does the training support AR simulation?</param>
        /// <param name="businessUnit">The business unit the content is relevant for.</param>
        public Training([NotNull] InstallableProduct product,
            [NotNull] string key,
            [NotNull] IImmediateTranslations title,
            [NotNull] IImmediateTranslations description,
            [NotNull] string scene,
            [NotNull] IObservable<Texture> thumbnail,
            bool arSupport,
            BusinessUnit businessUnit)
        {
            // Each reference argument is null-checked here, and these properties are get-only, so
            // the [NotNull] ones never hold null afterwards.
            Product = product ?? throw new ArgumentNullException(nameof(product));
            ARSupport = arSupport;
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Scene = scene ?? throw new ArgumentNullException(nameof(scene));
            Thumbnail = thumbnail ?? throw new ArgumentNullException(nameof(thumbnail));
            Title = title ?? throw new ArgumentNullException(nameof(title));
            ContentBusinessCategory = businessUnit;
        }

        #region Implementation of IContentEntity

        /// <inheritdoc />
        public bool ARSupport { get; }

        /// <inheritdoc />
        public IContentData CachedContentData { get; }

        /// <inheritdoc />
        public IImmediateTranslations Description { get; }

        /// <inheritdoc />
        public string Key { get; }

        /// <summary>
        /// Gets the owning <see cref="InstallableProduct"/>.
        /// </summary>
        [NotNull]
        public InstallableProduct Product { get; }

        /// <summary>
        /// Gets the scene that represents the training exercise.
        /// </summary>
        [NotNull]
        public string Scene { get; }

        /// <inheritdoc />
        public IObservable<Texture> Thumbnail { get; }

        /// <inheritdoc />
        public IImmediateTranslations Title { get; }

        /// <inheritdoc />
        public BusinessUnit ContentBusinessCategory { get; }

        /// <summary>
        /// The only settable member. It is left out of Equals and GetHashCode, so changing it never
        /// moves an instance within a hash set.
        /// </summary>
        public LicenseInformation LicenseInformation { get; set; }

        #endregion Implementation of IContentEntity

        #region Implementation of IEquatable<in Training>

        /// <inheritdoc />
        public bool Equals(Training other)
        {
            // This class declares no == overload, so this is a plain reference null check.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identity is Key plus owning Product only. Two trainings with the same key under
            // equal products are equal even if their title, scene, thumbnail or business unit
            // differ.
            return
                Key == other.Key &&
                Product.Equals(other.Product);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any non-Training object, including null, yields false.
            return ReferenceEquals(this, obj) || obj is Training other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so this is (Key hash * 397) ^ Product hash. It uses
            // the same two fields as Equals, so equal instances always hash equally.
            return Key.GetHashCode() * 397 ^ Product.GetHashCode();
        }

        #endregion
    }
}
