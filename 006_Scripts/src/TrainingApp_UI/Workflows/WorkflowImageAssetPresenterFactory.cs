/*
 * Holds the collaborators shared by every image asset presenter and builds one presenter per view
 * on request. All presenters it creates share the same interaction receiver, frame and icon pools,
 * scrubber service, status service and text resolver; only the view differs. Its constructor
 * rejects any null collaborator, so only the view can reach the presenter's own null checks as
 * null.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Hosts the instantiation of <see cref="WorkflowImageAssetPresenter"/>s.
    /// </summary>
    public sealed class WorkflowImageAssetPresenterFactory
    {
        #region Collaborators

        [NotNull]
        private readonly ICompositeInteractionReceiver _interaction;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotFrame> _framePool;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotIcon> _iconPool;

        [NotNull]
        private readonly IWorkflowScrubberNotificationService _scrubberService;

        [NotNull] 
        private readonly IWorkflowStatusService _statusService;

        [NotNull] 
        private readonly HotspotTextResolver _textResolver;
            
        #endregion

        #region Constructors

        public WorkflowImageAssetPresenterFactory(
            [NotNull] ICompositeInteractionReceiver interaction,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotFrame> framePool,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotIcon> iconPool,
            [NotNull] IWorkflowScrubberNotificationService scrubberService, 
            [NotNull] IWorkflowStatusService statusService,
            [NotNull] HotspotTextResolver textResolver
            )
        {
            _interaction = interaction ?? throw new ArgumentNullException(nameof(interaction));
            _framePool = framePool ?? throw new ArgumentNullException(nameof(framePool));
            _iconPool = iconPool ?? throw new ArgumentNullException(nameof(iconPool));
            _scrubberService = scrubberService ?? throw new ArgumentNullException(nameof(scrubberService));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
            _textResolver = textResolver ?? throw new ArgumentNullException(nameof(textResolver));
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The icon pool is passed as the presenter's glyph pool, and the arguments come in a
        /// different order from this constructor's. Each new presenter subscribes to its view's
        /// background event when it is built, so calling Create twice for one view wires that view
        /// twice.
        /// </summary>
        [NotNull]
        internal WorkflowImageAssetPresenter Create([NotNull] IWorkflowImageAssetView view)
        {
            return new WorkflowImageAssetPresenter(view, _framePool, _iconPool, _interaction, 
                _scrubberService,_statusService, _textResolver);
        }

        #endregion
    }
}
