/*
 * A product's version record, adding nothing to what EntityVersionBase<Product> takes: version,
 * app version, package size and forced-update flag.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    public sealed class ProductVersion : EntityVersionBase<Product>
    {
        public ProductVersion([NotNull] Product entity, [NotNull] Version version, [NotNull] Version appVersion, int packageSize,
                              bool forceUpdate)
            : base(entity, version, appVersion, packageSize, forceUpdate)
        {
        }
    }
}
