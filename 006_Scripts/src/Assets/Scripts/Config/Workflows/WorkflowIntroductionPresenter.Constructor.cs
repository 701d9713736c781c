/*
 * The constructor keeps the view, the introduction service and the duration estimator, throwing
 * ArgumentNullException for any null one. It forwards the view's information and back-navigation
 * requests straight to the service's methods.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed partial class WorkflowIntroductionPresenter
    {
        public WorkflowIntroductionPresenter(
            [NotNull] IWorkflowIntroductionView view,
            [NotNull] WorkflowIntroductionService service,
            [NotNull] ITimeEstimationService<InstallableWorkflow> durationService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _durationService = durationService ?? throw new ArgumentNullException(nameof(durationService));
            // These events go to the service directly, not through the presenter.
            view.InfoRequested += service.RequestInformation;
            view.BackNavigationRequested += service.NavigateBack;
        }
    }
}
