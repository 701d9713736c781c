/*
 * Reacts to the view's refresh request by asking the assigned-sites service for the user's sites,
 * then tells the view whether sites exist and stores the same answer in persistent user storage as
 * "1" or "0". The constructor subscribes to the view event and Dispose removes that handler and
 * ends any pending query, so Dispose must run for the presenter to let go of the view.
 */
using System;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Presenter for the site selection context.
    /// </summary>
    public sealed class SitePlannerContextSelectionPresenter : IDisposable
    {
        /// <summary>
        /// View whose RefreshLaunchRequested event triggers each site query.
        /// </summary>
        [NotNull]
        private readonly ISitePlannerContextSelectionView _view;

        [CanBeNull]
        private IDisposable _subscription;
        [NotNull]
        private readonly IAssignedSites _serviceForAssignedSites;

        /// <summary>
        /// Subscription to the most recent site-list query; it is replaced on every refresh.
        /// </summary>
        [CanBeNull] private IDisposable _subscriptionForSiteList ;
        [NotNull] private readonly  IPersistentUserStorage _userStorage;

        /// <summary>
        /// SitePlannerContextSelectionPresenter.
        /// </summary>
        /// <param name="view">ISitePlannerContextSelectionView instance.</param>
        /// <param name="serviceForAssignedSites">IAssignedSites instance.</param>
        /// <param name="userStorage">IPersistentUserStorage instance.</param>
        public SitePlannerContextSelectionPresenter([NotNull] ISitePlannerContextSelectionView view, 
            [NotNull] IAssignedSites serviceForAssignedSites, [NotNull] IPersistentUserStorage userStorage)
        {
            // All three dependencies are required; a null argument fails here, not later during a
            // refresh.
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _serviceForAssignedSites =
                serviceForAssignedSites ?? throw new ArgumentNullException(nameof(serviceForAssignedSites));
            this._userStorage = userStorage ?? throw new ArgumentNullException(nameof(userStorage));
            // Hooked up at construction, so refreshes are handled before Initialize is called;
            // Dispose removes this same handler.
            _view.RefreshLaunchRequested += GetAssignedSites;
        }

        /// <summary>
        /// Dispose resources and cleanup subscription(s).
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
            _subscriptionForSiteList?.Dispose();
            _view.RefreshLaunchRequested -= GetAssignedSites;
        }

        /// <summary>
        /// Each call starts a new query whose result updates both the view and the stored flag.
        /// </summary>
        private void GetAssignedSites() { 
            // The previous query is disposed first, so its result is not delivered after a newer
            // refresh has started.
            _subscriptionForSiteList?.Dispose();
            _subscriptionForSiteList = _serviceForAssignedSites.GetAssigedSites().Subscribe(assignedSiteList => {
                // Any non-empty list counts as assigned: a count of 3 gives true and 0 gives
                // false.
                var areSiteAssigned = assignedSiteList.Count > 0 ? true : false;
                _view.DisableRestrictedContent(areSiteAssigned );
                // Stored as text, "1" when sites are assigned and "0" when none are.
                _userStorage.AreSitesAvailable = areSiteAssigned ?  "1" : "0" ;  
            });
        }

        /// <summary>
        /// Initialize the view.
        /// </summary>
        public void Initialize() {
        }
    }
}
