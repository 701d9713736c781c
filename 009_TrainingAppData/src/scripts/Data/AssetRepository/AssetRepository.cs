/*
 * Holds asset paths for the entity that is currently installed and answers lookups by bundle name.
 * The constructor subscribes to the provider's Changed event and then immediately handles the
 * current entity, so the set starts from whatever is installed. Dispose releases the stored
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public sealed partial class AssetRepository<TInstallableEntity> : IDisposable, IAssetRepository
    where TInstallableEntity : class
    {
        [NotNull] private readonly IDataLoader _loader;
        [NotNull] private readonly IAssetPlatformFilter _platformFilter;
        [NotNull] private readonly IEntityPathResolver<TInstallableEntity> _relativePathResolver;
        /// <summary>
        /// Starts empty and is the only source read by GetAbsoluteAssetPath.
        /// </summary>
        [NotNull] private readonly List<string> _assets = new List<string>();

        /// <summary>
        /// May stay null, which is why Dispose uses a null-conditional call.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        public AssetRepository([NotNull] ICurrentEntityProvider<TInstallableEntity> entityProvider,
                               [NotNull] IEntityPathResolver<TInstallableEntity> relativePathResolver,
                               [NotNull] IDataLoader loader,
                               [NotNull] IAssetPlatformFilter platformFilter)
        {
            if (entityProvider == null)
            {
                throw new ArgumentNullException(nameof(entityProvider));
            }

            _relativePathResolver = relativePathResolver ?? throw new ArgumentNullException(nameof(relativePathResolver));
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _platformFilter = platformFilter ?? throw new ArgumentNullException(nameof(platformFilter));
            // Subscribing before the current entity is handled means a change raised after this
            // point is not missed.
            entityProvider.Changed += HandleEntityChange;
            HandleEntityChange(entityProvider.Current);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        public string GetAbsoluteAssetPath(string bundleName)
        {
            // This is a substring match, so "tools" matches any path containing "tools". No match
            // returns null, and more than one match throws InvalidOperationException.
            return _assets.SingleOrDefault(a => a.Contains(bundleName));
        }
    }
}
