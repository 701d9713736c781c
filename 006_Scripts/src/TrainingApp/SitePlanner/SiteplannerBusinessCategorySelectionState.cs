/*
 * State in which the user picks a business category for the sample sites. Enter clears the
 * category on the site type and fades the view in. A category chosen in the view is stored and
 * marks the state Completed, and Exit fades the view out.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Data;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// The choice of the sample sites' business category; the site list shows that category's sites.
    /// </summary>
    internal sealed class SiteplannerBusinessCategorySelectionState : IState
    {
        [NotNull]
        private readonly ISitePlannerSamplesCategorySelectionView _view;

        [NotNull]
        private readonly ISiteType _siteType;

        internal SiteplannerBusinessCategorySelectionState([NotNull] ISitePlannerSamplesCategorySelectionView view,
            [NotNull] ISiteType siteType)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
            // This handler is subscribed once, in the constructor, so a selection made while the
            // state is not entered still sets the category and Completed. Enter resets both.
            _view.LaunchCategoryRequested += HandleCategorySelected;
        }

        public bool Completed { get; private set; }

        public void Enter()
        {
            Completed = false;
            _siteType.SetSiteSiteBusinessCategoryType(null);
            _view.FadeIn();
        }

        public void Exit()
        {
            _view.FadeOut();
        }

        public void Update(float deltaTime)
        {
        }

        private void HandleCategorySelected(BusinessUnit businessUnit)
        {
            _siteType.SetSiteSiteBusinessCategoryType(businessUnit);
            Completed = true;
        }
    }
}
