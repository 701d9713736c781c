/*
 * Wraps a product and its versions as an installable entity, taking the product's cached content
 * data and, only when a thumbnail stream is given, setting it as the thumbnail.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// installable <see cref="Product" />
    /// </summary>
    public sealed class InstallableProduct : InstallableEntityBase<Product>
    {
        public InstallableProduct([NotNull] Product product, [NotNull] IEntityVersions versions,
                                  [CanBeNull] IObservable<Texture> thumbnails = null)
            : base(product, versions)
        {
            CachedContentData = product.CachedContentData;

            // Without a stream, Thumbnail keeps whatever the base type gave it.
            if (thumbnails != null)
            {
                Thumbnail = thumbnails;
            }
        }
    }
}
