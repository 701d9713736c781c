/*
 * Loads site planner sites of type T into a selection view, reusing a local cache keyed by entity
 * type, site type and sample category when the cache handler has data for that key. On a cache
 * miss it needs either a token from the provider for the current site planner type or an
 * authenticated session. Failing both, it waits for the provider's TokenSubscriptionHandler to
 * call HandleShowing. HandleShowing then picks offline loading, customer-area loading filtered by
 * the user's assigned sites, or public loading. Two subscriptions are kept, each disposed before
 * it is replaced.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.SitePlanner;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    public sealed class InstallableSiteSelectionPresenter<T> : IDisposable where T : class, IInstallableEntity
    {
        [NotNull]
        private readonly ISiteType _siteType;

        [NotNull]
        private readonly ISiteplannerEntityService<T> _siteplannerEntityService;

        [NotNull]
        private readonly IContentRemovalService<T> _removalService;

        [NotNull]
        private readonly IEntityLoadingSelectionView<T> _view;

        /// <summary>
        /// Stream of site entities from the entity service; replaced on each load.
        /// </summary>
        [CanBeNull]
        private IDisposable _subscriptionForInstallableEntity;

        /// <summary>
        /// Used both for the local cache read and for the assigned-site lookup, so either one
        /// replaces the other.
        /// </summary>
        [CanBeNull]
        private IDisposable _subscriptionForSiteList;

        [NotNull]
        private readonly IAssignedSites _serviceForAssignedSites;

        [NotNull]
        private readonly ISessionProvider _sessionProvider;

        [NotNull]
        private readonly IValTokens _valTokens;

        /// <summary>
        /// Assigned on every cache miss from the provider for the current site planner type, and
        /// null until the first such miss.
        /// </summary>
        [NotNull]
        private IValTokenProvider _valTokenProvider;

        /// <summary>
        /// Set only after the token handler is attached, so Dispose detaches it only once
        /// _valTokenProvider has been assigned.
        /// </summary>
        private bool _tokenHandlerSubscribed;
        /// <summary>
        /// Cache key, recomputed at each showing and refresh because it depends on what _siteType
        /// currently reports.
        /// </summary>
        private string _entityType;
        
        [NotNull]
        private readonly ILocalRepository<T> _localEntityService;
        private readonly ICacheContentHandler _cacheContentHandler;

        [NotNull]
        private readonly IApplicationStateProvider _applicationStateProvider;
        
        [NotNull]
        private readonly IPersistentUserStorage _userStorage;
        
        private readonly RemoteThumbnailPathRepository _thumbnailPathRepository;

        internal InstallableSiteSelectionPresenter(
            [NotNull] IAssignedSites serviceForAssignedSites,
            [NotNull] IEntityLoadingSelectionView<T> view,
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] IValTokens valTokens,
            [NotNull] ISiteplannerEntityService<T> siteplannerEntityService,
            [NotNull] IContentRemovalService<T> removalService,
            [NotNull] ISitePlannerSamplesCategorySelectionView sitePlannerSamplesCategorySelectionView,
            [NotNull] ISiteType siteType,
            [NotNull] ICacheContentHandler cacheContentHandler,
            [NotNull] ILocalRepository<T> localEntityService,
            [NotNull] IApplicationStateProvider applicationStateProvider,
            [NotNull] RemoteThumbnailPathRepository thumbnailPathRepository,
            [NotNull] IPersistentUserStorage userStorage)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _siteplannerEntityService = siteplannerEntityService ?? throw new ArgumentNullException(nameof(siteplannerEntityService));
            _removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
            _sessionProvider = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
            _serviceForAssignedSites = serviceForAssignedSites ?? throw new ArgumentNullException(nameof(serviceForAssignedSites));
            _valTokens = valTokens ?? throw new ArgumentNullException(nameof(valTokens));
            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
            _cacheContentHandler = cacheContentHandler ?? throw new ArgumentNullException(nameof(cacheContentHandler));
            _localEntityService = localEntityService ?? throw new ArgumentNullException(nameof(localEntityService));
            _applicationStateProvider = applicationStateProvider ??
                                  throw new ArgumentNullException(nameof(applicationStateProvider));
            _thumbnailPathRepository = thumbnailPathRepository ?? throw new ArgumentNullException(nameof(thumbnailPathRepository));
            _userStorage = userStorage ?? throw new ArgumentNullException(nameof(userStorage));
            _view.Showing += HandleShowingWithTokenCheck;
            // Showing either this view or the samples category view triggers the same load.
            sitePlannerSamplesCategorySelectionView.Showing += HandleShowingWithTokenCheck;
            _view.RefreshButtonClick += HandleCacheRefreshButtonClick;
        }

        private void HandleCacheRefreshButtonClick()
        {
            _entityType = GetEntityType();
            _cacheContentHandler.ClearCacheData(_entityType);
            HandleShowingWithTokenCheck();
        }

        private string GetEntityType()
        {
            string entityType = typeof(T).Name;
            const string separator = "_";
            // Joins T's type name, the site type and, only for sample sites, the business
            // category. A T named Site with CustomerArea gives "Site_CustomerArea", and with
            // SampleSites and category C it gives "Site_SampleSites_C". A null category with
            // SampleSites leaves a trailing underscore, since a null nullable converts to an empty
            // string.
            return entityType + separator + _siteType.GetSiteType()
                                          + (_siteType.GetSiteType() == SitePlannerContext.SampleSites
                                                  ? "_" + _siteType.GetSiteBusinessCategoryType().ToString()
                                                  : string.Empty);
        }

        public void Dispose()
        {
            // Both streams are ended, and a pending token handler is detached so a later token
            // does not start a load on a disposed presenter.
            _subscriptionForInstallableEntity?.Dispose();
            _subscriptionForSiteList?.Dispose();

            if (_tokenHandlerSubscribed)
            {
                _valTokenProvider.TokenSubscriptionHandler -= HandleShowing;
            }
        }
        
        private void HandleShowingWithTokenCheck()
        {
            _entityType = GetEntityType();
            // Cache hit: local entities are gathered by CacheID and passed to the cache handler.
            // The view is cleared and refilled from LoadEntitiesFromCache only when the local
            // stream completes. No token or session is checked on this path.
            if (_cacheContentHandler.IsCacheDataAvailable(_entityType))
            {
                var downloadedEntities = new Dictionary<string, IInstallableEntity>();
                _subscriptionForSiteList?.Dispose();
                _subscriptionForSiteList = _localEntityService.GetAllFromLocal()
                    .ObserveOnMainThread()
                    .Subscribe(entity => { downloadedEntities.Add(entity.CachedContentData.CacheID, entity); }, () =>
                    {
                        _cacheContentHandler.CacheContentUpdated(_entityType, downloadedEntities);
                        var items = _cacheContentHandler.LoadEntitiesFromCache(_entityType);
                        _view.Clear();
                        foreach (var item in items)
                        {
                            AddEntityToView(item as T);
                        }

                        _view.SetLoadingVisible(false);
                    });
                
                return;
            }

            // Cache miss: the cache for this key is emptied so the coming load rebuilds it.
            _cacheContentHandler.ClearCacheData(_entityType);
            _valTokenProvider = _valTokens.GetValTokenProviderForCurrentSiteplannerType();
            // Loading starts right away when a token exists or the session is authenticated.
            // Otherwise HandleShowing is deferred until the provider raises
            // TokenSubscriptionHandler.
            if (_valTokenProvider.IsTokenAvailable() ||
                _sessionProvider.CurrentSession.Authenticated == AuthenticationState.Authenticated)
            {
                HandleShowing(true);
            }
            else
            {
                _valTokenProvider.TokenSubscriptionHandler += HandleShowing;
                _tokenHandlerSubscribed = true;
            }
        }

        private void HandleShowing(bool isTokenAvailable)
        {
            _view.Clear();
            _view.SetLoadingVisible(true);
            // Offline takes precedence over the site type; customer area comes next, and every
            // other site type loads with public access.
            if (_applicationStateProvider.Current == ApplicationState.Offline)
            {
                LoadSitesForOfflineMode();
                return;
            }

            if (_siteType.GetSiteType().Equals(SitePlannerContext.CustomerArea))
            {
                LoadSitesForCustomerArea();
                return;
            }

            LoadSitesWithPublicAccess();
        }
        
        private void LoadSitesForOfflineMode()
        {
            _subscriptionForInstallableEntity?.Dispose();
            // Without a business category every entity is shown; with one, only entities whose
            // ContentBusinessCategory equals it. Offline entities go straight to the view and are
            // neither cached nor given thumbnail paths.
            if (!_siteType.GetSiteBusinessCategoryType().HasValue)
            {
                _subscriptionForInstallableEntity = _siteplannerEntityService
                    .GetAllFromVAL()
                    .ObserveOnMainThread()
                    .Subscribe(_view.Add, () => { _view.SetLoadingVisible(false); });
            }
            else
            {
                _subscriptionForInstallableEntity = _siteplannerEntityService
                    .GetAllFromVAL()
                    .Where(x => x.ContentBusinessCategory == _siteType.GetSiteBusinessCategoryType())
                    .ObserveOnMainThread()
                    .Subscribe(_view.Add, () => { _view.SetLoadingVisible(false); });
            }
        }

        private void LoadSitesForCustomerArea()
        {
            _subscriptionForSiteList?.Dispose();
            _subscriptionForSiteList =
                _serviceForAssignedSites
                    .GetAssigedSites()
                    .Subscribe(LoadAssignedSites);
        }

        private void LoadAssignedSites(List<string> assignedSiteList)
        {
            // Stored as the string "1" when at least one site is assigned and "0" for an empty
            // list.
            _userStorage.AreSitesAvailable = assignedSiteList.Count > 0 ? "1" : "0";
            
            _subscriptionForInstallableEntity?.Dispose();
            _subscriptionForInstallableEntity =
                _siteplannerEntityService
                    .GetAllFromVAL()
                    .ObserveOnMainThread()
                    .Subscribe(entity => { FilterAndRemovedUnassignedCacheData(entity, assignedSiteList); },
                        () => { _view.SetLoadingVisible(false); });
        }

        private void FilterAndRemovedUnassignedCacheData([NotNull] T entity, List<string> assignedSiteList)
        {
            // Matching is by entity.Key against the assigned list. E.g. with list [A], an entity
            // keyed A is cached and shown. An entity keyed B is removed if installed and skipped
            // if it has no installed version.
            if (assignedSiteList.Contains(entity.Key))
            {
                AddEntityToCache(entity);
                AddEntityToView(entity);
                AddThumbnailPathIntoCache(entity);
            }
            else
            {
                if (entity.InstalledVersion == null)
                {
                    return;
                }

                // The removal result is subscribed without handlers and not kept, so Dispose does
                // not cancel it.
                _removalService.Remove(entity)
                    .Subscribe();
            }
        }

        private void LoadSitesWithPublicAccess()
        {
            _subscriptionForInstallableEntity?.Dispose();
            // Same category filter as offline mode, but each entity is also cached under
            // _entityType and its thumbnail path recorded.
            if (!_siteType.GetSiteBusinessCategoryType().HasValue)
            {
                _subscriptionForInstallableEntity = _siteplannerEntityService
                    .GetAllFromVAL()
                    .ObserveOnMainThread()
                    .Subscribe(entity =>
                    {
                        AddEntityToCache(entity);
                        AddEntityToView(entity);
                        AddThumbnailPathIntoCache(entity);
                    }, () => { _view.SetLoadingVisible(false); });
            }
            else
            {
                _subscriptionForInstallableEntity = _siteplannerEntityService
                    .GetAllFromVAL()
                    .Where(x => x.ContentBusinessCategory == _siteType.GetSiteBusinessCategoryType())
                    .ObserveOnMainThread()
                    .Subscribe(entity =>
                    {
                        AddEntityToCache(entity);
                        AddEntityToView(entity);
                        AddThumbnailPathIntoCache(entity);
                    }, () => { _view.SetLoadingVisible(false); });
            }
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
            // Keys the thumbnail by the entity's cache type and cache ID, as in the cache entries.
            _thumbnailPathRepository.AddPath(entity.CachedContentData.CacheType, entity.CachedContentData.CacheID,
                entity.CachedContentData.Thumbnail);
        }
    }
}
