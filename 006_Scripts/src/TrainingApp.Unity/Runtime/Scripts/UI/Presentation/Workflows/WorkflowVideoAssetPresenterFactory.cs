/*
 * Holds the services that every video asset presenter shares and builds one presenter per view.
 * The dependencies arrive once through the constructor and are validated there. Each is passed
 * unchanged to every WorkflowVideoAssetPresenter along with the view given to Create, so
 * presenters from one factory drive the same player, pools and notification services.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain.Workflows;

    public sealed class WorkflowVideoAssetPresenterFactory
    {
        /// <summary>
        /// A null argument throws here rather than when Create is called later.
        /// </summary>
        public WorkflowVideoAssetPresenterFactory(
            [NotNull]              IWorkflowSubStepInteractionReceiver interaction,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotFrame>
                                   framePool,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotIcon> iconPool,
            [NotNull]              ISliceVideoPlayer             player,
            [NotNull]              IWorkflowScrubberNotificationService
                                                                 scrubber,
            [NotNull]
            IWorkflowVideoControlNotificationService videoControl,
            [NotNull] IWorkflowStatusService statusService)
        {
            _interaction = interaction ?? throw new ArgumentNullException(nameof(interaction));
            _framePool = framePool ?? throw new ArgumentNullException(nameof(framePool));
            _iconPool = iconPool ?? throw new ArgumentNullException(nameof(iconPool));
            _player = player ?? throw new ArgumentNullException(nameof(player));
            _scrubber = scrubber ?? throw new ArgumentNullException(nameof(scrubber));
            _videoControl = videoControl ?? throw new ArgumentNullException(nameof(videoControl));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(
                                                                                  statusService));
        }

        /// <summary>
        /// Arguments are reordered for the presenter's constructor: the view comes first, the icon
        /// pool goes in the glyph-pool position, and the interaction receiver follows the pools.
        /// The caller owns the result and must dispose it to release its player and event
        /// subscriptions.
        /// </summary>
        [NotNull]
        internal WorkflowVideoAssetPresenter Create([NotNull] IWorkflowVideoAssetView view)
        {
            return new WorkflowVideoAssetPresenter(view, _framePool, _iconPool, _interaction,
                                                   _player, _scrubber, _videoControl,
                                                   _statusService);
        }

        [NotNull]
        private readonly IWorkflowSubStepInteractionReceiver _interaction;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotFrame> _framePool;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotIcon> _iconPool;

        [NotNull]
        private readonly ISliceVideoPlayer _player;

        [NotNull]
        private readonly IWorkflowScrubberNotificationService _scrubber;

        [NotNull]
        private readonly IWorkflowVideoControlNotificationService _videoControl;

        [NotNull]
        private readonly IWorkflowStatusService _statusService;
    }
}
