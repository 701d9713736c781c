/*
 * Describes a device product as content whose trainings can be installed, holding its key, texts,
 * thumbnail stream, optional device configuration and optional license. The constructor rejects
 * null for every required argument, while device configuration and license may be null. AR support
 * and business category are the same fixed values for every product, and the license is the only
 * member that can be replaced after construction.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// Represents a product (device) whose trainings can be installed.
    /// </summary>
    public sealed class Product : IContentEntity
    {
        public Product([NotNull] IContentData data, [NotNull] string key, [CanBeNull] DeviceConfiguration deviceConfiguration,
                       [NotNull] IImmediateTranslations title, [NotNull] IImmediateTranslations description,
                       [NotNull] IObservable<Texture> thumbnail, [CanBeNull] LicenseInformation license = null)
        {
            // Checks run in this order: data, key, title, description, thumbnail. With several
            // nulls, the exception names the first one in that order.
            CachedContentData = data ?? throw new ArgumentNullException(nameof(data));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            DeviceConfiguration = deviceConfiguration;
            Title = title ?? throw new ArgumentNullException(nameof(title));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Thumbnail = thumbnail ?? throw new ArgumentNullException(nameof(thumbnail));
            // The license defaults to null and stays settable, so it can be filled in after the
            // product exists.
            LicenseInformation = license;
        }

        /// <inheritdoc />
        public bool ARSupport => false;

        /// <inheritdoc />
        public IContentData CachedContentData { get; }

        /// <inheritdoc />
        public BusinessUnit ContentBusinessCategory => BusinessUnit.Default;

        /// <inheritdoc />
        public IImmediateTranslations Description { get; }

        /// <summary>
        /// May be null for a product that has no device configuration; nothing here derives it from
        /// the content data.
        /// </summary>
        [CanBeNull]
        public DeviceConfiguration DeviceConfiguration { get; }

        /// <inheritdoc />
        public string Key { get; }

        /// <inheritdoc />
        public LicenseInformation LicenseInformation { get; set; }

        /// <inheritdoc />
        public IObservable<Texture> Thumbnail { get; }

        /// <inheritdoc />
        public IImmediateTranslations Title { get; }
    }
}
