/*
 * Pairs a Site with its versions, the model file path and an optional thumbnail stream. The cached
 * content data is taken from the site itself.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.SitePlanner
{
    public sealed class InstallableSite : InstallableEntityBase<Site>
    {
        public InstallableSite([NotNull] Site site, [NotNull] IEntityVersions versions, [CanBeNull] IObservable<Texture> thumbnails,
                               [NotNull] string modelPath)
            : base(site, versions)
        {
            CachedContentData = site.CachedContentData;
            ModelPath = modelPath ?? throw new ArgumentNullException(nameof(modelPath));
            // A null thumbnails argument leaves Thumbnail unassigned by this constructor.
            if (thumbnails != null)
            {
                Thumbnail = thumbnails;
            }
        }

        /// <summary>The model file, relative to the local content.</summary>
        [NotNull]
        public string ModelPath { get; }

        [NotNull]
        public Site SiteData => Entity;
    }
}
