/*
 * Shows the dashboard after sign-in and records which section the user asks for next. Selection
 * events from both the navigation bar and the dashboard view set one of four flags, which the
 * parent machine checks to leave the dashboard. Each entry resets the four flags, sets navigation
 * visibility from the current session and tells the section selector the dashboard is active. A
 * single inner action state meanwhile runs the feedback request service and counts as completed
 * once any flag is set.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.Common.Configuration;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Utilities;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A state that displays the dashboard of the application.
    /// </summary>
    /// <seealso cref="MachineStateBase" />
    internal sealed class DashboardState : MachineStateBase
    {
        private readonly INavigationBarView _bar;
        private readonly DashboardView _dashboardView;
        private readonly SNSEndpointManager _snsEndpointManager;
        /// <summary>
        /// Read on every entry to decide whether technician training is offered.
        /// </summary>
        private readonly ISessionProvider _currentSession;
        [NotNull]
        private readonly ICurrentAppSectionSelector _sectionSelector;

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardState"/> class.
        /// </summary>
        /// <param name="navigationBar">The navigation bar.</param>
        /// <param name="dashboardView">The dashboard view.</param>
        /// <param name="consent">The consent state.</param>
        /// <param name="consentProvider">The consent provider.</param>
        /// <param name="feedbackService">The feedback request service.</param>
        /// <param name="sessionProvider">The session provider.</param>
        /// <param name="sectionSelector">The interface used to notify the dashboard section has been loaded.</param>
        /// <param name="snsEndpointManager">The notification endpoint manager.</param>
        /// <exception cref="ArgumentNullException">Any of the parameters is <c>null</c>.</exception>
        internal DashboardState(
            [NotNull] INavigationBarView navigationBar,
            [NotNull] DashboardView dashboardView,
            [NotNull] ConsentState consent,
            [NotNull] IDataConsentProvider consentProvider,
            [NotNull] IFeedbackRequestService feedbackService,
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] ICurrentAppSectionSelector sectionSelector,
            [NotNull] SNSEndpointManager snsEndpointManager)
        {
            // Every null check comes before any event subscription, so a failed construction
            // leaves no handlers attached to the bar or the view.
            if (dashboardView == null)
            {
                throw new ArgumentNullException(nameof(dashboardView));
            }

            if (consent == null)
            {
                throw new ArgumentNullException(nameof(consent));
            }

            if (consentProvider == null)
            {
                throw new ArgumentNullException(nameof(consentProvider));
            }

            if (feedbackService == null)
            {
                throw new ArgumentNullException(nameof(feedbackService));
            }
            
            if (snsEndpointManager == null)
            {
                throw new ArgumentNullException(nameof(snsEndpointManager));
            }

            _snsEndpointManager = snsEndpointManager;
            _currentSession = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));

            _dashboardView = dashboardView;
            _bar = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            _sectionSelector = sectionSelector ?? throw new ArgumentNullException(nameof(sectionSelector));
            // The inner state calls GatherFeedback when it is entered and reports completion as
            // soon as any selection flag is true. For example, a workflows press sets
            // WorkflowsSelected, and Completed then returns true.
            ActionState next = new ActionState
            {
                Enter = feedbackService.GatherFeedback,
                Completed = () => ProductsSelected || WorkflowsSelected || SitePlannerSelected || TechnicianTrainingSelected
            };

            // Entering this state goes straight to the inner action state.
            AddTransition(DefaultState.Enter, next);

            // The bar and the dashboard view feed the same handlers, so a selection from either
            // source sets the same flag and triggers the same transition in the parent machine.
            navigationBar.ProductsSelected += HandleProductsSelected;
            navigationBar.WorkflowsSelected += HandleWorkflowsSelected;
            navigationBar.SitePlannerSelected += HandleSitePlannerSelected;
            navigationBar.TechnicianTrainingSelected += HandleTechnicianTrainingSelected;
            dashboardView.ProductsSelected += HandleProductsSelected;
            dashboardView.WorkflowsSelected += HandleWorkflowsSelected;
            dashboardView.SitePlannerSelected += HandleSitePlannerSelected;
            dashboardView.TechnicianTrainingSelected += HandleTechnicianTrainingSelected;
        }

        /// <summary>
        /// Each flag is set only by its handler and cleared only in OnEnter, so more than one can
        /// be true if several presses arrive before the parent machine moves on.
        /// </summary>
        internal bool ProductsSelected { get; private set; }

        internal bool WorkflowsSelected { get; private set; }

        internal bool SitePlannerSelected { get; private set; }

        internal bool TechnicianTrainingSelected { get; private set; }

        protected override void OnEnter()
        {

            // Clearing the flags on every entry stops a choice made on the previous visit from
            // moving the machine away right after it returns to the dashboard.
            ProductsSelected = WorkflowsSelected = SitePlannerSelected = TechnicianTrainingSelected = false;

            _bar.SetLoggedInVisibility(true);
            // Both the dashboard entry and the bar entry follow the session's
            // IsTechnicianTrainingAvailable value, so a current session with user information must
            // exist whenever the dashboard is entered.
            _dashboardView.SetTechnicianTrainingVisibility(_currentSession.CurrentSession.UserInformation
                .IsTechnicianTrainingAvailable);
            _bar.SetTechnicianTrainingVisibility(_currentSession.CurrentSession.UserInformation
                .IsTechnicianTrainingAvailable);
            _bar.HighlightHome();

            _dashboardView.FadeIn();

            // Reports the dashboard as the current section once the view has started fading in.
            _sectionSelector.SelectSection(AppSection.Dashboard);
        }

        protected override void OnExit()
        {
            // Only the view fades out; the flags keep their values until the next entry.
            _dashboardView.FadeOut();
        }

        private void HandleProductsSelected()
        {
            ProductsSelected = true;
        }

        private void HandleWorkflowsSelected()
        {
            WorkflowsSelected = true;
        }

        private void HandleSitePlannerSelected()
        {
            SitePlannerSelected = true;
        }

        private void HandleTechnicianTrainingSelected()
        {
            TechnicianTrainingSelected = true;
        }
    }
}
