/*
 * Contract for the navigation bar. Each button raises its own event, and matching Highlight
 * methods let a caller mark the current section. Two setters toggle whether the technician
 * training entry and the logged-in controls are visible.
 */
using System;
using Zallabex.TrainingApp.UI.SitePlanner;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal interface INavigationBarView
    {
        #region Internal Events

        /// <summary>
        /// None of the selection events carry data, so a handler knows the chosen section only by
        /// which event fired.
        /// </summary>
        event Action HomeSelected;
        event Action MenuTriggered;
        event Action ProductsSelected;
        event Action WorkflowsSelected;
        event Action SitePlannerSelected;
        event Action TechnicianTrainingSelected;
        event Action LoginBack;

        #endregion

        #region Internal Methods

        /// <summary>
        /// The Highlight methods are separate from the selection events, and nothing here links the
        /// two, so a caller has to raise the highlight itself.
        /// </summary>
        void HighlightHome();
        void HighlightProducts();
        void HighlightWorkflows();
        void HighlightSitePlanner();
        void HighlightTechnicianTraining();
        void SetTechnicianTrainingVisibility(bool isActive);
        void SetLoggedInVisibility(bool isActive);
        #endregion
    }
}
