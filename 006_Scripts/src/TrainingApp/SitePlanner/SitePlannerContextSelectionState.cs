/*
 * Runs the site planner's context selection screen as a state. Entering hides secondary
 * navigation, fades the view in and clears the chosen site type and business category. It then
 * sets the customer-area button and its tile text from the session's authentication state. The
 * view's LaunchContextRequested event, subscribed once in the constructor, records the chosen
 * context and sets Completed, which tells the owner to move on. Exit only fades the view out, and
 * Update does nothing.
 */
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    internal sealed class SitePlannerContextSelectionState : IState
    {
        [NotNull]
        private readonly ISiteType _siteType;
        [NotNull]
        private readonly ISitePlannerTileDescription _sitePlannerTileDescription;
        [NotNull]
        private readonly ISitePlannerContextSelectionView _view;

        [NotNull]
        private readonly IValTokens _valTokens;

        [NotNull]
        private readonly ISessionProvider _session;

        [NotNull] 
        private SecondaryNavigationPresenter _secondaryNavigation;
        /// <summary>
        /// Holds the last context picked through HandleContextSelected. It keeps its value across
        /// Enter calls, so it only means something once Completed is true.
        /// </summary>
        public SitePlannerContext CurrentSitePlannerContext { get; private set; }

        [NotNull]
        private readonly IPersistentUserStorage _userStorage;

        internal SitePlannerContextSelectionState(
            [NotNull] ISitePlannerContextSelectionView view,
            [NotNull] IValTokens valTokens,
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] SecondaryNavigationPresenter navigation,
            [NotNull] ISitePlannerTileDescription sitePlannerTileDescription,
            [NotNull] ISiteType siteType, 
            [NotNull] IPersistentUserStorage userStorage)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _valTokens = valTokens ?? throw new ArgumentNullException(nameof(valTokens));
            _session = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
            _secondaryNavigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _sitePlannerTileDescription =
                sitePlannerTileDescription ?? throw new ArgumentNullException(nameof(sitePlannerTileDescription));

            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
            _userStorage = userStorage ?? throw new ArgumentNullException(nameof(userStorage));
            // This subscription lasts for the life of the instance. HandleContextSelected does not
            // check whether this state is the current one.
            _view.LaunchContextRequested += HandleContextSelected;
        }

        public bool Completed { get; private set; }


        public void Enter()
        {
            _secondaryNavigation.Hide();
            // Completed is reset on each entry, so a context picked on an earlier visit does not
            // finish this one at once.
            Completed = false;
            _view.FadeIn();

            // Both the site type and the business category go back to null, so a new choice starts
            // with nothing carried over from an earlier site.
            ResetSiteTypeAndBusinessUnit();

            // This switch decides whether the customer-area button can be clicked and which token
            // request runs. An AreSitesAvailable value of "0" turns the button off.
            switch (_session.CurrentSession.Authenticated)
            {
                // Any other authentication value leaves the button and the tile text as they were.
                default:
                    return;
                case AuthenticationState.Authenticated:
                    if (_userStorage.AreSitesAvailable.Equals("0"))
                    {
                        _view.DisableRestrictedContent(false);
                    }
                    else
                    {
                        _view.DisableRestrictedContent(true);
                    }
                    return;
                // Users who are not authenticated never get the customer area. A token is
                // requested for the public token only, not for all token types.
                case AuthenticationState.NotAuthenticated:
                    _view.DisableRestrictedContent(false);
                    _valTokens.RequestValTokenForPublicToken();
                    _sitePlannerTileDescription.SetNotAuthenticatedText(SitePlannerContext.CustomerArea,
                        "No Bookmarks found. \nContact: siteplanner.team@contact.example");
                    return;
                // Unlike the Authenticated case, a value other than "0" does not turn the button
                // back on, so it keeps whatever state it had before.
                case AuthenticationState.AuthenticatedWithoutContent:
                    if (_userStorage.AreSitesAvailable.Equals("0"))
                    {
                        _view.DisableRestrictedContent(false);
                    }

                    _sitePlannerTileDescription.SetNotAuthenticatedText(SitePlannerContext.CustomerArea,
                        "Browse through the assigned sites.");
                    _valTokens.RequestValTokenForAllTokenTypes();
                    return;
            }
        }

        private void ResetSiteTypeAndBusinessUnit()
        {
            _siteType.SetSiteSiteBusinessCategoryType(null);
            _siteType.SetSiteType(null);
        }

        public void Exit()
        {
            _view.FadeOut();
        }


        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// SetSiteType receives the context before Completed is set, so the site type is already in
        /// place when the owner sees completion.
        /// </summary>
        public void HandleContextSelected(SitePlannerContext selectedContext)
        {
            _siteType.SetSiteType(selectedContext);
            CurrentSitePlannerContext = selectedContext;
            Completed = true;
        }
    }
}
