/*
 * Holds the sub-step provider and the scrubber service, each checked for null at construction, and
 * builds a WorkflowSliderPresenter for a given view from them. Views need only this factory
 * injected. Each Create call makes a new presenter that subscribes again to the same shared
 * sources.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowSliderPresenterFactory
    {
        [NotNull]
        private readonly ICurrentEntityProvider<WorkflowSubStep> _stepService;
        
        [NotNull]
        private readonly IWorkflowScrubberService _scrubberService;

        public WorkflowSliderPresenterFactory(
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
            [NotNull] IWorkflowScrubberService scrubberService)
        {
            _stepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
            _scrubberService = scrubberService ?? throw new ArgumentNullException(nameof(scrubberService));
        }

        [NotNull]
        internal WorkflowSliderPresenter Create([NotNull] IWorkflowSliderView view)
        {
            // view is not checked here; the presenter constructor throws ArgumentNullException
            // when it is null.
            return new WorkflowSliderPresenter(view, _stepService, _scrubberService);
        }
    }
}
