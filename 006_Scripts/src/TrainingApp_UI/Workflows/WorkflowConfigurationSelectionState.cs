/*
 * A state in which the user picks a device configuration, or the view skips that choice. It
 * listens to the view and to the back-navigation service and records the outcome in two flags,
 * Completed and NavigateBack, for whatever drives the state to read. Enter clears both flags and
 * fades the view in, and Exit fades it out.
 */
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents the state when a user needs to choose a ConfigurationSelection
    /// </summary>
    internal sealed class WorkflowConfigurationSelectionState : IState
    {
        #region Collaborators

        [NotNull]
        private readonly IWorkflowConfigurationSelectionView _view;

        #endregion

        #region Properties

        public bool Completed { get; private set; }

        #endregion

        #region Constructors

        internal WorkflowConfigurationSelectionState(
            [NotNull] IWorkflowConfigurationSelectionView view,
            [NotNull] IBackNavigationNotificationService backNavigation,
            [NotNull] SecondaryNavigationForPhaseSelection secondaryNavigation
            )
        {
            if (backNavigation == null) throw new ArgumentNullException(nameof(backNavigation));
            _view = view ?? throw new ArgumentNullException(nameof(view));
            
            // These handlers stay subscribed for the object's whole lifetime, so events can set
            // the flags even while the state is not active; Enter resets the flags so stale values
            // are cleared.
            _view.whenSelected += HandleConfigurationSelected;
            _view.TriggerSkipConfiguration += HandleSkippingConfiguration;
            backNavigation.NavigatingBack += HandleBackNavigation;
            
            // Each time the view shows, the secondary navigation is refreshed.
            _view.Showing += secondaryNavigation.Update;
        }

        #endregion

        #region IState methods

        public void Enter()
        {
            NavigateBack = false;
            Completed = false;
            _view.FadeIn();
        }

        public void Exit()
        {
            _view.FadeOut();
        }

        /// <summary>
        /// Nothing happens per frame; the outcome arrives only through events.
        /// </summary>
        public void Update(float deltaTime) { }

        #endregion

        #region Methodss

        internal bool NavigateBack { get; private set; }

        #endregion

        #region EventHandlers

        private void HandleBackNavigation()
        {
            NavigateBack = true;
        }

        private void HandleConfigurationSelected()
        {
            Completed = true;
        }

        private void HandleSkippingConfiguration()
        {
            Completed = true;
        }

        #endregion

    }
}
