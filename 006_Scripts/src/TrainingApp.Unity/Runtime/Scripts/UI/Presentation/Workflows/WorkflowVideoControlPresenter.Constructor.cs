/*
 * Wires the video control presenter. The view's play/pause and seek events go straight to the
 * video control service, and each change to a non-null current sub-step is passed to
 * HandleStepChanges.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Workflows;

    public sealed partial class WorkflowVideoControlPresenter
    {
        public WorkflowVideoControlPresenter([NotNull] IWorkflowVideoControlView view,
                                             [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
                                             [NotNull] IWorkflowVideoControlService videoControl)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _videoControl = videoControl ?? throw new ArgumentNullException(nameof(videoControl));
            view.PlayPauseToggle += videoControl.PlayPauseToggle;
            view.Seeking += videoControl.SeekTo;
            subStepService.Changed += step =>
            {
                // Null step changes are ignored, so HandleStepChanges always receives a step.
                if (step != null) HandleStepChanges(step);
            };
        }
    }
}
