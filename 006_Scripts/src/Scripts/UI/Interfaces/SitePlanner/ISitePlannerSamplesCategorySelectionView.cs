/*
 * Category selection for site planner samples that raises LaunchCategoryRequested with the chosen
 * BusinessUnit.
 */
using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public interface ISitePlannerSamplesCategorySelectionView : IView
    {
        #region Public Events

        event Action<BusinessUnit> LaunchCategoryRequested;

        #endregion
    }
}
