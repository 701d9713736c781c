/*
 * Keeps the video-control view in step with the current sub-step and exposes the playback position
 * that the view polls each frame.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Workflows;

    public sealed partial class WorkflowVideoControlPresenter
    {
        public float GetCurrentSliderValue()
        {
            return _videoControl.GetCurrentSeekPosition();
        }

        /// <summary>
        /// Other steps only switch the view's layout flag off. Entering a video-control step
        /// rewinds the slider to 0 and turns the toggle on, and the view raises Seeking and
        /// PlayPauseToggle when these values change.
        /// </summary>
        private void HandleStepChanges([NotNull] WorkflowSubStep step)
        {
            bool isVideoControlLayout =
                step.Interaction == WorkflowInteraction.VideoControl;
            _view.SetIsVideoControlLayout(isVideoControlLayout);

            if (!isVideoControlLayout)
            {
                return;
            }

            _view.SetSliderValue(0.0f);
            _view.SetToggleValue(true);
        }

        [NotNull]
        private readonly IWorkflowVideoControlView _view;

        [NotNull]
        private readonly IWorkflowVideoControlService _videoControl;
    }
}
