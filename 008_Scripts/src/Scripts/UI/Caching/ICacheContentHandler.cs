/*
 * Contract the UI uses to read, add, reconcile and clear cached installable entities and thumbnail
 * PNG bytes per entity type, without touching the CachedData asset directly.
 */
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    public interface ICacheContentHandler {
        List<IInstallableEntity> LoadEntitiesFromCache([NotNull] string entityType);
        Dictionary<string, byte[]> LoadThumbnailsFromCache([NotNull] string entityType);
        bool IsCacheDataAvailable([NotNull] string entityType);
        void AddEntityToCache([NotNull] string entityType, [NotNull] IInstallableEntity entity);
        /// <summary>
        /// The dictionary is keyed by cache ID, matching the cache's keys.
        /// </summary>
        void CacheContentUpdated([NotNull] string entityType, [NotNull] Dictionary<string,IInstallableEntity> downloadedEntities);
        void ClearCacheData([NotNull] string entityType);
    }
}
