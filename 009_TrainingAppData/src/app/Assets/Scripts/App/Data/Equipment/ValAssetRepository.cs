/*
 * Holds asset paths for whichever entity an ICurrentEntityProvider reports as current, and answers
 * lookups by bundle name. The constructor subscribes to the provider's Changed event and then
 * handles the current entity at once, so the repository starts in step with the provider. Each
 * change disposes any running subscription and clears the stored paths before anything else
 * happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ValAssetRepository<TInstallableEntity> : IDisposable, IAssetRepository where TInstallableEntity : class
    {
        [NotNull]
        private readonly IDataLoader _loader;

        [CanBeNull]
        private IDisposable _subscription;

        [NotNull]
        private readonly Equipment.IAssetPlatformFilter _platformFilter;

        [NotNull]
        private readonly IEntityPathResolver<TInstallableEntity> _relativePathResolver;

        private readonly List<string> _assets = new List<string>();

        public ValAssetRepository([NotNull] ICurrentEntityProvider<TInstallableEntity> entityProvider,
                               [NotNull] IEntityPathResolver<TInstallableEntity> relativePathResolver,
                               [NotNull] IDataLoader loader,
                               [NotNull] Equipment.IAssetPlatformFilter platformFilter)
        {
            if (entityProvider == null) throw new ArgumentNullException(nameof(entityProvider));
            _relativePathResolver = relativePathResolver ?? throw new ArgumentNullException(
                nameof(relativePathResolver));
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _platformFilter = platformFilter ?? throw new ArgumentNullException(nameof(platformFilter));

            entityProvider.Changed += HandleEntityChange;
            HandleEntityChange(entityProvider.Current);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        public string GetAbsoluteAssetPath(string bundleName)
        {
            // Returns the single stored path that contains bundleName as a substring, or null when
            // none does. SingleOrDefault throws InvalidOperationException when more than one does,
            // e.g. "pump" against both ".../pump" and ".../pump_hd".
            return _assets.SingleOrDefault(a => a.Contains(bundleName));
        }

        private void HandleEntityChange([CanBeNull] TInstallableEntity entity)
        {
            _subscription?.Dispose();
            _assets.Clear();

            // A null entity leaves the stored paths empty, so lookups return null until a non-null
            // entity arrives.
            if (entity == null) return;

            var path = _relativePathResolver.ResolveRelativePath(entity);
        }
    }
}
