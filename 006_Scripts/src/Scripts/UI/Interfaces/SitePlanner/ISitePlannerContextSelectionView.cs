/*
 * Site planner context selection view. It raises LaunchContextRequested with the chosen
 * SitePlannerContext and RefreshLaunchRequested, and it can disable restricted content by a flag.
 */
using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public interface ISitePlannerContextSelectionView : IView
    {
        #region Public Events

        event Action<Data.SitePlannerContext> LaunchContextRequested;

        #endregion

        #region Public Methods

        event Action RefreshLaunchRequested;
        void DisableRestrictedContent(bool state);
        #endregion
    }
}
