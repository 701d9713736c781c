/*
 * Shows entities of type T in a selection view, taking them either from a local cache or from the
 * remote repository. The constructor hooks the view's Showing and RefreshButtonClick events.
 * HandleShowing reads the local repository when the cache handler reports data under T's type
 * name. Otherwise it clears that cache and streams remote entities, caching each one, showing it
 * and recording its thumbnail path. A refresh clears the cache first, so the next load always goes
 * remote.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    public sealed class InstallableEntitySelectionPresenter<T> : IDisposable where T : class, IInstallableEntity
    {
        [NotNull]
        private readonly IRemoteLoaderRelativePathProcessor _relativePathProcessor;

        [NotNull]
        private readonly IRepository<T> _entityService;

        [NotNull]
        private readonly ILocalRepository<T> _localEntityService;

        [NotNull]
        private readonly IEntityLoadingSelectionView<T> _view;

        /// <summary>
        /// Holds the one active load. Each new load disposes the previous one first, so items from
        /// an older stream stop arriving once a new showing starts.
        /// </summary>
        [CanBeNull]
        private IDisposable _subscription;
        private readonly ICacheContentHandler _cacheContentHandler;
        /// <summary>
        /// Set once to T's type name; e.g. a T named Foo gives the key "Foo". Every cache handler
        /// call in this class uses this key.
        /// </summary>
        private readonly string _entityType;
        private readonly RemoteThumbnailPathRepository _thumbnailPathRepository;

        internal InstallableEntitySelectionPresenter(
            [NotNull] IEntityLoadingSelectionView<T> view,
            [NotNull] IRepository<T> entityService,
            IRemoteLoaderRelativePathProcessor relativePathProcessor,
            [NotNull] ICacheContentHandler cacheContentHandler,
            [NotNull] ILocalRepository<T> localEntityService,
            [NotNull] RemoteThumbnailPathRepository thumbnailPathRepository)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            // Unlike the other dependencies this one may be null. HandleShowing checks it before
            // enabling path processing.
            _relativePathProcessor = relativePathProcessor;
            _entityService = entityService ?? throw new ArgumentNullException(nameof(entityService));
            _cacheContentHandler = cacheContentHandler ?? throw new ArgumentNullException(nameof(cacheContentHandler));
            _localEntityService = localEntityService ?? throw new ArgumentNullException(nameof(localEntityService));
            _thumbnailPathRepository = thumbnailPathRepository ??
                                       throw new ArgumentNullException(nameof(thumbnailPathRepository));
            _view.Showing += HandleShowing;
            _view.RefreshButtonClick += HandleCacheRefreshButtonClick;
            _entityType = typeof(T).Name;
        }

        private void HandleCacheRefreshButtonClick()
        {
            // Clearing the cache first makes the following HandleShowing miss the cache and fetch
            // from the remote repository again.
            _cacheContentHandler.ClearCacheData(_entityType);
            HandleShowing();
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        private void HandleShowing()
        {
            _subscription?.Dispose();
            _view.Clear();
            _view.SetLoadingVisible(true);

            _subscription?.Dispose();
            // Cache hit: entities come from the local repository instead of the remote one.
            if (_cacheContentHandler.IsCacheDataAvailable(_entityType))
            {
                var downloadedEntities = new Dictionary<string, IInstallableEntity>();
                // Every local entity is collected by CacheID, and a second entity with the same
                // CacheID makes Dictionary.Add throw. On completion the collected set goes to the
                // cache handler. What is shown is what LoadEntitiesFromCache then returns, not the
                // raw local stream.
                _subscription = _localEntityService.GetAllFromLocal()
                    .ObserveOnMainThread()
                    .Subscribe(entity => { downloadedEntities.Add(entity.CachedContentData.CacheID, entity); }, () =>
                    {
                        _cacheContentHandler.CacheContentUpdated(_entityType, downloadedEntities);
                        var items = _cacheContentHandler.LoadEntitiesFromCache(_entityType);
                        foreach (var item in items)
                        {
                            AddEntityToView(item as T);
                        }

                        _view.SetLoadingVisible(false);
                    });

                return;
            }

            if (_relativePathProcessor != null)
            {
                _relativePathProcessor.EnablePathProcessing = true;
            }

            // Cache miss: the cache for this type is emptied before the fetch, so it ends up
            // holding only entities from this remote load.
            _cacheContentHandler.ClearCacheData(_entityType);
            _subscription = _entityService
                .GetAll()
                .ObserveOnMainThread()
                .Subscribe(entity =>
                {
                    // Each remote entity is cached, shown and has its thumbnail path recorded as
                    // it arrives. The spinner is hidden once the stream completes.
                    AddEntityToCache(entity);
                    AddEntityToView(entity);
                    AddThumbnailPathIntoCache(entity);
                }, () => { _view.SetLoadingVisible(false); });
        }

        private void AddEntityToCache(T entity)
        {
            _cacheContentHandler.AddEntityToCache(_entityType, entity);
        }

        private void AddEntityToView(T entity)
        {
            _view.Add(entity);
        }

        private void AddThumbnailPathIntoCache(T entity)
        {
            // Keys the thumbnail by the entity's cache type and cache ID.
            _thumbnailPathRepository.AddPath(entity.CachedContentData.CacheType, entity.CachedContentData.CacheID,
                entity.CachedContentData.Thumbnail);
        }
    }
}
