/*
 * Domain entity for a site plan: key, translated title and description, thumbnail stream, business
 * unit and cached content data. Every site opens in the SiteViewer scene and reports no AR
 * support.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Domain.SitePlanner
{
    /// <summary>
    /// A site of the site planner (a room plan from the VAL backend). Sites carry no licence.
    /// </summary>
    public sealed class Site : IContentEntity
    {
        /// <summary>The scene that shows a site's model.</summary>
        public const string ViewerScene = "SiteViewer";

        /// <summary>
        /// Data, key, title, description and thumbnail must be non-null; the constructor throws
        /// ArgumentNullException naming the first one missing.
        /// </summary>
        public Site([NotNull] IContentData data, [NotNull] string key, [NotNull] IImmediateTranslations title,
                    [NotNull] IImmediateTranslations description, [NotNull] IObservable<Texture> thumbnail, BusinessUnit businessUnit)
        {
            CachedContentData = data ?? throw new ArgumentNullException(nameof(data));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Title = title ?? throw new ArgumentNullException(nameof(title));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Thumbnail = thumbnail ?? throw new ArgumentNullException(nameof(thumbnail));
            ContentBusinessCategory = businessUnit;
        }

        public bool ARSupport => false;

        public IContentData CachedContentData { get; }

        public BusinessUnit ContentBusinessCategory { get; }

        public IImmediateTranslations Description { get; }

        public string Key { get; }

        /// <summary>
        /// The only settable member; it stays null unless assigned after construction.
        /// </summary>
        public LicenseInformation LicenseInformation { get; set; }

        [NotNull]
        public string Scene => ViewerScene;

        public IObservable<Texture> Thumbnail { get; }

        public IImmediateTranslations Title { get; }
    }
}
