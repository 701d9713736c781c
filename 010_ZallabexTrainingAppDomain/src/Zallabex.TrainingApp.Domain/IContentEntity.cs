using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents a virtual training exercise for an
    /// installable product.
    /// </summary>
    public interface IContentEntity
    {
        /// <summary>
        /// Indicates whether the exercise supports AR simulation.
        /// </summary>
        bool ARSupport { get; }

        /// <summary>
        /// Gets the associated <see cref="IContentData"/> to cache content.
        /// </summary>
        IContentData CachedContentData { get; }

        /// <summary>
        /// Gets the localized description of the exercise.
        /// </summary>
        [NotNull]
        IImmediateTranslations Description { get; }

        /// <summary>
        /// Gets the exercise key.
        /// </summary>
        [NotNull]
        string Key { get; }

        /// <summary>
        /// Gets a Rx.NET <see cref="IObservable{T}"/> which represents
        /// the exercise thumbnail.
        /// </summary>
        [NotNull]
        IObservable<Texture> Thumbnail { get; }

        /// <summary>
        /// Gets the localized title of the exercise.
        /// </summary>
        [NotNull]
        IImmediateTranslations Title { get; }

        /// <summary>
        /// Gets the associated <see cref="BusinessUnit"/> the
        /// content is relevant for.
        /// </summary>
        [NotNull]
        BusinessUnit ContentBusinessCategory { get; }
        /// <summary>
        /// Unlike the other members this one has a setter, so license data can be attached after
        /// construction. Training leaves it out of equality and hashing.
        /// </summary>
        LicenseInformation LicenseInformation { get; set; }
    }
}
