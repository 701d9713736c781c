/*
 * Holds the five services a sub-step navigation presenter needs and builds one presenter per view
 * from them. Each service is checked for null once at construction, so Create only has to check
 * the view. Every Create call makes a new presenter that subscribes to the same shared services.
 * Each presenter must therefore be disposed to release its subscriptions to the subject, the
 * workflow status and the sub-step provider.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowSubStepNavigationPresenterFactory
    {
        [NotNull]
        private readonly IBackNavigationRequestService _backNavigation;
        /// <summary>
        /// Has no NotNull attribute, but the constructor still rejects null.
        /// </summary>
        private readonly IWorkflowStatusService _workflowStatus;

        [NotNull]
        private readonly IWorkflowSubStepNavigationControlService _navigationControl;

        [NotNull]
        private readonly IWorkflowSubStepNavigationInformationService _navigationInformation;

        [NotNull]
        private readonly ICurrentEntityProvider<WorkflowSubStep> _subStepService;

        public WorkflowSubStepNavigationPresenterFactory(
            [NotNull] IWorkflowSubStepNavigationControlService navigationControl,
            [NotNull] IWorkflowSubStepNavigationInformationService navigationInformation,
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
            [NotNull] IBackNavigationRequestService backNavigation,
            [NotNull] IWorkflowStatusService workflowStatus)
        {
            _navigationControl = navigationControl ?? throw new ArgumentNullException(nameof(navigationControl));
            _navigationInformation = navigationInformation
                                     ?? throw new ArgumentNullException(nameof(navigationInformation));
            _subStepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
            _backNavigation = backNavigation ?? throw new ArgumentNullException(nameof(backNavigation));
            _workflowStatus = workflowStatus ?? throw new ArgumentNullException(nameof(workflowStatus));
        }

        [NotNull]
        public WorkflowSubStepNavigationPresenter Create([NotNull] IWorkflowSubStepNavigationView view)
        {
            // Checking here throws with the view's name before any presenter is built.
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            // Arguments follow the presenter constructor's parameter order.
            return new WorkflowSubStepNavigationPresenter(
                view,
                _navigationControl,
                _navigationInformation,
                _subStepService,
                _backNavigation,
                _workflowStatus);
        }
    }
}
