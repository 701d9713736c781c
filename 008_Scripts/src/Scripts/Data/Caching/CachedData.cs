/*
 * Keeps an in-memory cache of installable entities and their PNG thumbnails, grouped first by
 * entity type and then by each entity's cache ID. Both maps are rebuilt empty whenever the asset
 * is enabled, so nothing survives a reload. Adding an entity registers its type in both maps,
 * stores it, and subscribes to its thumbnail stream so the PNG bytes arrive later. These
 * subscriptions live until the asset is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Zallabex.TrainingApp.Data
{
    [CreateAssetMenu(fileName = "CacheData", menuName = "TrainingApp/CacheData")]
    public class CachedData : ScriptableObject {
        /// <summary>
        /// Holds every thumbnail subscription made in AddEntity, all disposed together in
        /// OnDestroy.
        /// </summary>
        [NotNull]
        readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        [NotNull]
        private IDictionary<string, Dictionary<string, IInstallableEntity>> _cachedEntities;
        private IDictionary<string, Dictionary<string, byte[]>> _cachedThumbnails;



        private void OnEnable()
        {
            _cachedEntities = new Dictionary<string, Dictionary<string, IInstallableEntity>>();
            _cachedThumbnails = new Dictionary<string, Dictionary<string, byte[]>>();
        }

        private void OnDestroy()
        {
            _subscriptions.Dispose();
        }

        public void AddEntity([NotNull] string entityType, [NotNull] IInstallableEntity entity)
        {
            // Both maps get the type key together, so the thumbnail callback below finds its inner
            // dictionary.
            if (!_cachedEntities.ContainsKey(entityType)) {
                CreateNewEntityTypeInCache(entityType);
            }

            // Dictionary.Add throws if this cache ID is already stored for the type; UpdateEntity
            // is the way to replace an entry.
            _cachedEntities[entityType].Add(entity.CachedContentData.CacheID, entity);
            // The callback runs on the main thread, which Unity texture encoding needs; only the
            // first thumbnail per cache ID is kept and later emissions are skipped.
            _subscriptions.Add(entity.Thumbnail.ObserveOnMainThread().Subscribe(icon => {
                var texture2D = icon as Texture2D;
                var byteData = texture2D.EncodeToPNG();
                if (!_cachedThumbnails[entityType].ContainsKey(entity.CachedContentData.CacheID)) {
                    _cachedThumbnails[entityType].Add(entity.CachedContentData.CacheID, byteData);
                }
            }));
        }

        private void CreateNewEntityTypeInCache([NotNull] string entityType)
        {
            _cachedEntities.Add(entityType, new Dictionary<string, IInstallableEntity>());
            _cachedThumbnails.Add(entityType, new Dictionary<string, byte[]>());
        }

        public void RemoveDataForAnEntityTypeFromCache([NotNull] string entityType)
        {
            if (!_cachedEntities.ContainsKey(entityType)) return;
            _cachedEntities.Remove(entityType);
            _cachedThumbnails.Remove(entityType);
        }

        public void UpdateEntity([NotNull] string entityType, [NotNull] IInstallableEntity entity)
        {
            if (!_cachedEntities.ContainsKey(entityType))
                return;

            // Indexer assignment adds the ID if absent or replaces it; unknown types were already
            // ignored above.
            _cachedEntities[entityType][entity.CachedContentData.CacheID] = entity;
        }

        /// <summary>
        /// Returns the live inner dictionary, so a caller's edits change the cache itself; null
        /// when the type is absent.
        /// </summary>
        public Dictionary<string, IInstallableEntity> GetCachedDataForEntityType([NotNull] string entityType) =>
            _cachedEntities.ContainsKey(entityType) ? _cachedEntities[entityType] : null;

        public bool IsCacheDataAvailableForEntityType([NotNull] string entityType) => _cachedEntities.ContainsKey(entityType);

        public List<IInstallableEntity> GetInstallableEntities([NotNull] string entityType) => _cachedEntities.ContainsKey(entityType) ? _cachedEntities[entityType].Values.ToList() : null;

        public Dictionary<string, byte[]> GetThumbailCacheData([NotNull] string entityType) => _cachedThumbnails.ContainsKey(entityType) ? _cachedThumbnails[entityType] : null;
    }
}
