using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.SitePlanner
{
    /// <summary>
    /// A version of a site's model; <see cref="ModelPath"/> is the model file inside the local content.
    /// </summary>
    public sealed class SiteAsset : EntityVersionBase<Site>
    {
        public SiteAsset([NotNull] Site entity, [NotNull] Version version, [NotNull] Version appVersion, int packageSize,
                         [NotNull] string modelPath, bool forceUpdate)
            : base(entity, version, appVersion, packageSize, forceUpdate)
        {
            ModelPath = modelPath ?? throw new ArgumentNullException(nameof(modelPath));
        }

        [NotNull]
        public string ModelPath { get; }
    }
}
