/*
 * Plays a workflow video slice and draws its hotspots over the view. Each slice is wired either to
 * the scrubber or to the video-control notification service. Display either hides the view or asks
 * the player for the clip. Each slice the player emits goes to HandlePlayback, which binds seek or
 * play/pause events to that slice, shows it, and places frames and icons from the pools at
 * normalized positions. Touching a hotspot reports it to the interaction receiver. The three
 * subscriptions belong to the presenter and are released in Dispose.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain.Workflows;
    using UniRx;
    using UnityEngine;

    internal sealed class WorkflowVideoAssetPresenter : IDisposable
    {
        /// <summary>
        /// Every dependency is checked here so the rest of the class uses the fields without null
        /// checks.
        /// </summary>
        internal WorkflowVideoAssetPresenter([NotNull] IWorkflowVideoAssetView   view,
                                             [NotNull] IWorkflowHotspotPool<IWorkflowHotspotFrame>
                                                 framePool,
                                             [NotNull] IWorkflowHotspotPool<IWorkflowHotspotIcon>
                                                 glyphPool,
                                             [NotNull] IWorkflowSubStepInteractionReceiver
                                                 interaction,
                                             [NotNull] ISliceVideoPlayer player,
                                             [NotNull]
                                             IWorkflowScrubberNotificationService scrubber,
                                             [NotNull]
                                             IWorkflowVideoControlNotificationService
                                                 videoControl,
                                             [NotNull] IWorkflowStatusService statusService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _framePool = framePool ?? throw new ArgumentNullException(nameof(framePool));
            _glyphPool = glyphPool ?? throw new ArgumentNullException(nameof(glyphPool));
            _interaction = interaction ?? throw new ArgumentNullException(nameof(interaction));
            _player = player ?? throw new ArgumentNullException(nameof(player));
            _scrubber = scrubber ?? throw new ArgumentNullException(nameof(scrubber));
            _videoControl = videoControl ?? throw new ArgumentNullException(nameof(videoControl));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(
                                                                                  statusService));
        }

        /// <summary>
        /// Read on each hotspot frame draw, so the frame's assessment flag follows the workflow
        /// state at the moment the slice is shown.
        /// </summary>
        private bool IsAssessment
        {
            get
            {
                return _statusService.CurrentState == WorkflowState.Assessment;
            }
        }

        /// <summary>
        /// Stops listening to the player and detaches the current slice from both notification
        /// services; each field may still be null if no video was played.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
            _scrubberSubscription?.Dispose();
            _videoControlSubscription?.Dispose();
        }

        /// <summary>
        /// A null asset hides the view. Otherwise the asset's From and To become the slice to play,
        /// and its CanSeek flag chooses the control mode.
        /// </summary>
        internal void Display([CanBeNull] WorkflowVideoAsset videoAsset)
        {
            if (videoAsset != null)
            {
                ShowVideo(videoAsset.Path, new TimeSlice(videoAsset.From, videoAsset.To),
                          videoAsset.Hotspots, videoAsset.CanSeek);
            }
            else
            {
                _view.Hide();
            }
        }

        private void ShowVideo([NotNull] string                              video,
                               TimeSlice                                     time,
                               [NotNull] System.Collections.Generic.IEnumerable<
                                   WorkflowHotspotBase>
                                   hotspots,
                               bool seekable)
        {
            // The previous player subscription is dropped first so that a clip started earlier can
            // no longer push slices and draw its hotspots over the new one.
            _subscription?.Dispose();
            _subscription = _player
                           .Play(video, time, seekable)
                           .Subscribe(slice => { HandlePlayback(slice, hotspots, seekable); });
        }

        private void HandlePlayback([NotNull] IVideoClipSlice slice,
                                    [NotNull]
                                    System.Collections.Generic.IEnumerable<WorkflowHotspotBase>
                                        hotspots,
                                    bool seekable)
        {
            // Both bindings are released before one is recreated, so at most one slice is bound,
            // and only to one service. Seekable clips take seek requests from the scrubber; other
            // clips get seek, play/pause and position queries from the video-control service.
            _scrubberSubscription?.Dispose();
            _videoControlSubscription?.Dispose();
            if (seekable)
            {
                _scrubberSubscription = new SeekSubscription(_scrubber, slice);
            }
            else
            {
                _videoControlSubscription = new VideoControlSubscription(_videoControl, slice);
            }

            _view.ShowVideo(slice);
            // Hotspot coordinates are in slice pixels and are scaled into 0..1 view space; for a
            // 1920x1080 slice, a position of (1200, 300) becomes (0.625, 0.278).
            Vector2 normalization = new Vector2(1f / slice.Width, 1f / slice.Height);
            foreach (WorkflowHotspotBase hotspot in hotspots)
            {
                WorkflowHotspotLabel label = null;
                if (hotspot.Text != null)
                {
                    // Labels of hotspots in the right half are aligned left and the rest right: x
                    // 0.625 gives Left and x 0.2 gives Right.
                    label = new WorkflowHotspotLabel(hotspot.Text,
                                                     Vector2.Scale(hotspot.Position, normalization)
                                                            .x >= 0.5f
                                                         ? WorkflowHotspotLabelAlignment.Left
                                                         : WorkflowHotspotLabelAlignment.Right);
                }

                if (hotspot is WorkflowHotspotFrame frameInfo)
                {
                    // The touch callback captures this iteration's hotspot, so each frame reports
                    // its own hotspot to the interaction receiver.
                    _view.DisplayHotspotFrame(_framePool,
                                              Vector2.Scale(hotspot.Position, normalization),
                                              Vector2.Scale(frameInfo.Size, normalization),
                                              () => _interaction.InteractedWithHotspot(hotspot),
                                              label,
                                              IsAssessment);
                }

                if (hotspot is WorkflowHotspotIcon iconInfo)
                {
                    // Unlike frames, icons get the touch callback and the label through calls on
                    // the returned icon, and the label is set only when the hotspot has text.
                    IWorkflowHotspotIcon icon = _view.DisplayHotspotIcon(_glyphPool,
                                                                         Vector2.Scale(
                                                                             hotspot.Position,
                                                                             normalization),
                                                                         iconInfo.Rotation,
                                                                         iconInfo.Glyph);
                    icon.SetTouchInteraction(() => _interaction.InteractedWithHotspot(hotspot));
                    if (label != null)
                    {
                        icon.SetLabel(label);
                    }
                }
            }
        }

        /// <summary>
        /// Binds a slice's Seek method to the scrubber's Seeked event for the lifetime of this
        /// object.
        /// </summary>
        private sealed class SeekSubscription : IDisposable
        {
            [NotNull]
            private readonly IVideoClipSlice _slice;

            [NotNull]
            private readonly IWorkflowScrubberNotificationService _scrubber;

            internal SeekSubscription([NotNull] IWorkflowScrubberNotificationService scrubber,
                                      [NotNull] IVideoClipSlice                     slice)
            {
                _scrubber = scrubber;
                _slice = slice;
                scrubber.Seeked += slice.Seek;
            }

            public void Dispose()
            {
                // Removal works because a delegate built again from the same slice instance and
                // method compares equal to the one that was added.
                _scrubber.Seeked -= _slice.Seek;
            }
        }

        /// <summary>
        /// Binds a non-seekable slice to the video-control service: seek requests, play/pause and
        /// current-position queries all go to this slice until Dispose removes the same three
        /// handlers.
        /// </summary>
        private sealed class VideoControlSubscription : IDisposable
        {
            [NotNull]
            private readonly IWorkflowVideoControlNotificationService _videoControl;

            [NotNull]
            private readonly IVideoClipSlice _slice;

            internal VideoControlSubscription([NotNull]
                                              IWorkflowVideoControlNotificationService
                                                  videoControl,
                                              [NotNull] IVideoClipSlice slice)
            {
                _videoControl = videoControl;
                _slice = slice;
                videoControl.Seeked += slice.Seek;
                videoControl.PlayPause += slice.PlayPause;
                // CurrentSeek receives the slice's GetCurrentSeek method rather than a value, so
                // each invocation reads the bound slice's position at that moment.
                videoControl.CurrentSeek += slice.GetCurrentSeek;
            }

            public void Dispose()
            {
                _videoControl.Seeked -= _slice.Seek;
                _videoControl.PlayPause -= _slice.PlayPause;
                _videoControl.CurrentSeek -= _slice.GetCurrentSeek;
            }
        }

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotFrame> _framePool;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotIcon> _glyphPool;

        [NotNull]
        private readonly IWorkflowSubStepInteractionReceiver _interaction;

        [CanBeNull]
        private IDisposable _scrubberSubscription;

        [NotNull]
        private readonly IWorkflowScrubberNotificationService _scrubber;

        [NotNull]
        private readonly IWorkflowStatusService _statusService;

        [CanBeNull]
        private IDisposable _subscription;

        [NotNull]
        private readonly IWorkflowVideoAssetView _view;

        [CanBeNull]
        private IDisposable _videoControlSubscription;

        [NotNull]
        private readonly IWorkflowVideoControlNotificationService _videoControl;

        /// <summary>
        /// This field has no null annotation, but the constructor rejects null for it like the
        /// other dependencies.
        /// </summary>
        private readonly ISliceVideoPlayer _player;
    }
}
