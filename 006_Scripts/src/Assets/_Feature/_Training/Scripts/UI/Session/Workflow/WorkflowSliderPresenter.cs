/*
 * Keeps the workflow slider in step with the current sub-step. It resets the slider to zero
 * whenever the sub-step changes and sends the view's seek events straight to the scrubber service.
 * Both links are made in the constructor.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowSliderPresenter
    {
        [NotNull]
        private readonly IWorkflowSliderView _view;

        public WorkflowSliderPresenter(
            [NotNull] IWorkflowSliderView view,
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
            [NotNull] IWorkflowScrubberService scrubberService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));

            subStepService.Changed += HandleStepChanges;
            // The seek value is whatever the view reports; for WorkflowSliderView, that is the
            // slider's value.
            view.Seeking += scrubberService.SeekTo;
        }

        private void HandleStepChanges(WorkflowSubStep step)
        {
            // With WorkflowSliderView, setting the value raises the slider's onValueChanged when
            // the value differs. A step change therefore also seeks the scrubber to 0.
            _view.SetSliderValue(0f);
        }
    }
}
