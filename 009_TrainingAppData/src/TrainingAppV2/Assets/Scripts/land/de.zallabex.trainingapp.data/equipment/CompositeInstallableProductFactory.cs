/*
 * Builds one InstallableProduct from a product's variants using only the master entity, the given
 * versions and thumbnails. The local variant is not consulted.
 */
using System;
using UnityEngine;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class CompositeInstallableProductFactory : ICompositeInstallableEntityFactory<InstallableProduct>
    {
        public InstallableProduct CreateFrom(EntityVariants<InstallableProduct> variants, IEntityVersions versions,
                                             IObservable<Texture> thumbnails) =>
            new InstallableProduct(variants.Master.Entity, versions, thumbnails);
    }
}
