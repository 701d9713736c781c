/*
 * Holds the current sub-step provider and the video-control service so that each view can get its
 * presenter through Create; both are null-checked once, in the constructor.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Workflows;

    public sealed class WorkflowVideoControlPresenterFactory
    {
        public WorkflowVideoControlPresenterFactory(
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepService,
            [NotNull] IWorkflowVideoControlService            videoControl)
        {
            _stepService = subStepService ?? throw new ArgumentNullException(nameof(subStepService));
            _videoControl = videoControl ?? throw new ArgumentNullException(nameof(videoControl));
        }

        /// <summary>
        /// Called from the view's injected Initialize with the view itself, so the presenter and
        /// the view reference each other for the view's lifetime.
        /// </summary>
        [NotNull]
        internal WorkflowVideoControlPresenter Create(
            [NotNull] IWorkflowVideoControlView view)
        {
            return new WorkflowVideoControlPresenter(view, _stepService, _videoControl);
        }

        [NotNull]
        private readonly ICurrentEntityProvider<WorkflowSubStep> _stepService;

        [NotNull]
        private readonly IWorkflowVideoControlService _videoControl;
    }
}
