/*
 * Exposes one CachedData asset through ICacheContentHandler, mostly by forwarding each call.
 * CacheContentUpdated reconciles a type's cached entities with a freshly downloaded set. It first
 * clears the installed version of cached entries missing from the download, then replaces cached
 * entries whose installed version is null or differs. Both steps edit the live cache dictionary,
 * not a copy.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public class CacheContentHandler : ICacheContentHandler
    {
        [NotNull]
        private readonly Data.CachedData _cachedData;

        public CacheContentHandler([NotNull] ICacheEntity cacheEntity)
        {
            if (cacheEntity == null) {
                throw new ArgumentNullException(nameof(cacheEntity));
            }

            // A null asset from the entity also throws, so _cachedData is never null after
            // construction.
            _cachedData = cacheEntity.GetCachedData()
                          ?? throw new ArgumentNullException(nameof(cacheEntity));
            
        }

        public bool IsCacheDataAvailable([NotNull] string entityType) => _cachedData.IsCacheDataAvailableForEntityType(entityType);

        public List<IInstallableEntity> LoadEntitiesFromCache([NotNull] string entityType) => _cachedData.GetInstallableEntities(entityType);

        public Dictionary<string, byte[]> LoadThumbnailsFromCache(string entityType) => _cachedData.GetThumbailCacheData(entityType);

        public void AddEntityToCache([NotNull] string entityType, [NotNull] IInstallableEntity entity) => _cachedData.AddEntity(entityType, entity);

        public void ClearCacheData([NotNull] string entityType) => _cachedData.RemoveDataForAnEntityTypeFromCache(entityType);

        public void CacheContentUpdated([NotNull] string entityType, [NotNull] Dictionary<string, IInstallableEntity> downloadedEntities) {
            
            // Unknown types do nothing, and downloaded IDs absent from the cache are never added.
            var cachedData = _cachedData?.GetCachedDataForEntityType(entityType);
            if (cachedData == null) return;
            RemoveDownloadedEntity(cachedData,downloadedEntities);
            AddInstalledEntityToCache(cachedData, downloadedEntities);
        }

        private void RemoveDownloadedEntity([NotNull] IDictionary<string, IInstallableEntity> cachedData, [NotNull] IDictionary<string, IInstallableEntity> downloadedEntities) {
            foreach (var kv in cachedData) {
                if (!downloadedEntities.ContainsKey(kv.Key)) {
                    // Example: cache {a, b} and download {a} leave b with a null InstalledVersion.
                    cachedData[kv.Key].InstalledVersion = null;
                }
            }
        }

        private void AddInstalledEntityToCache([NotNull] IDictionary<string, IInstallableEntity> cachedData, [NotNull] IDictionary<string, IInstallableEntity> downloadedEntities) {
            foreach (var kv in downloadedEntities) {
                if (cachedData.ContainsKey(kv.Key)) {
                    IInstallableEntity cachedEntity =  cachedData[kv.Key];
                    // A null cached value ends the whole loop, so the remaining downloaded entries
                    // are not checked.
                    if (cachedEntity == null)
                        return;
                    // Example: cached a at v1 and downloaded a at v2 give a nonzero CompareTo, so
                    // a is replaced; equal versions keep the cached object.
                    if (cachedEntity.InstalledVersion == null || cachedEntity.InstalledVersion.CompareTo(kv.Value.InstalledVersion) != 0) 
                        cachedData[kv.Key] = kv.Value;
                }
            }
        }
    }
}
