/*
 * Shows a workflow image asset on a view and lays its hotspots over it. Display swaps the
 * subscription to the asset's image stream. Each emitted texture is shown, and every hotspot is
 * converted from pixel to normalized coordinates and placed through the view using the shared
 * frame and icon pools. Placed hotspots report touches, and icons also holds, to the composite
 * interaction receiver. Fading follows the scrubber's Seeked event only while the current asset
 * allows it.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Presents a <see cref="WorkflowImageAsset"/> and its hotspots on an <see cref="IWorkflowImageAssetView"/>.
    /// </summary>
    internal sealed class WorkflowImageAssetPresenter : IDisposable
    {
        #region Collaborators

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotFrame> _framePool;

        [NotNull]
        private readonly IWorkflowHotspotPool<IWorkflowHotspotIcon> _glyphPool;

        [NotNull]
        private readonly ICompositeInteractionReceiver _interaction;

        [NotNull]
        private readonly IWorkflowImageAssetView _view;

        [NotNull]
        private readonly IWorkflowScrubberNotificationService _scrubber;

        [NotNull]
        private readonly IWorkflowStatusService _statusService;

        [NotNull]
        private readonly HotspotTextResolver _hotspotTextResolver;

        #endregion

        #region Fields

        [CanBeNull]
        private IDisposable _subscription;

        #endregion

        #region Constructors

        internal WorkflowImageAssetPresenter(
            [NotNull] IWorkflowImageAssetView view,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotFrame> framePool,
            [NotNull] IWorkflowHotspotPool<IWorkflowHotspotIcon> glyphPool,
            [NotNull] ICompositeInteractionReceiver interaction,
            [NotNull] IWorkflowScrubberNotificationService scrubber,
            [NotNull] IWorkflowStatusService statusService,
            [NotNull] HotspotTextResolver hotspotTextResolver)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _framePool = framePool ?? throw new ArgumentNullException(nameof(framePool));
            _glyphPool = glyphPool ?? throw new ArgumentNullException(nameof(glyphPool));
            _interaction = interaction ?? throw new ArgumentNullException(nameof(interaction));
            _scrubber = scrubber ?? throw new ArgumentNullException(nameof(scrubber));
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
            _hotspotTextResolver = hotspotTextResolver ?? throw new ArgumentNullException(nameof(hotspotTextResolver));
            // Background touches on the view go straight to the receiver for the presenter's whole
            // lifetime; Dispose does not remove this handler.
            view.InteractedWithBackground += interaction.InteractedWithBackground;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read each time an image is shown, so a change of workflow state takes effect from the
        /// next image onward.
        /// </summary>
        private bool IsAssessment => _statusService.CurrentState == WorkflowState.Assessment;

        #endregion

        #region IDisposable methods

        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        #endregion

        #region Internal Methods

        internal void Display([CanBeNull] WorkflowImageAsset imageAsset)
        {
            // Clearing the old subscription and Seeked handler first means repeated Display calls
            // never stack handlers; removing a handler that was never added has no effect in C#.
            _subscription?.Dispose();
            _scrubber.Seeked -= _view.FadeImage;
            // With a null asset the null-conditional leaves _subscription null. Otherwise each
            // texture the stream emits re-runs ShowImage with the asset's Hotspots.
            _subscription = imageAsset?.Image.ObserveOnMainThread().Subscribe((image) => 
            {
                ShowImage(image, imageAsset.Hotspots);
            });

            if (imageAsset != null && imageAsset.CanFade)
            {
                // Starts the image at fade value 0 before scrubber seeks drive it.
                _view.FadeImage(0.0f);
                _scrubber.Seeked += _view.FadeImage;
            }

            // Reached when there is no asset, so the view is hidden instead of keeping the
            // previous image.
            if (_subscription == null || imageAsset == null)
            {
                _view.Hide();
            }
        }

        #endregion

        #region Private Methods

        private void ShowImage([NotNull] Texture2D image, [NotNull] System.Collections.Generic.IEnumerable<WorkflowHotspotBase> hotspots)
        {
            _view.ShowImage(image);
            // The reciprocal of the texture size. For a 1000 by 500 image this is (0.001, 0.002),
            // so Vector2.Scale maps pixel (600, 100) to (0.6, 0.2).
            var pixelPosition = new Vector2(1.0f / image.width, 1.0f / image.height);

            foreach (var hotspot in hotspots)
            {
                WorkflowHotspotLabel label = null;
                // A label is built only when the resolver returns text. With x at 0.6, which is at
                // least 0.5, the label is aligned Left, so labels on the right half of the image
                // extend towards its centre.
                if ((_hotspotTextResolver.ResolveText(hotspot)) != null)
                    label = new WorkflowHotspotLabel(
                        hotspot.Text,
                        ((Vector2.Scale(hotspot.Position, pixelPosition).x >= 0.5f) ? WorkflowHotspotLabelAlignment.Left : WorkflowHotspotLabelAlignment.Right)
                        );

                if (hotspot is WorkflowHotspotFrame frame)
                {
                    // The frame size is normalized the same way, so 200 by 50 pixels on that image
                    // becomes (0.2, 0.1). The foreach variable is fresh on each iteration in C#,
                    // so each callback reports its own hotspot.
                    _view.DisplayHotspotFrame(_framePool, Vector2.Scale(hotspot.Position, pixelPosition), Vector2.Scale(frame.Size, pixelPosition), () => _interaction.InteractedWithHotspot(hotspot), label, IsAssessment);
                }

                if (hotspot is WorkflowHotspotIcon icon)
                {
                    // An icon gets a touch action, an optional label and a hold action that
                    // reports HoldingHotspot on every frame the icon is held.
                    var glyph = _view.DisplayHotspotIcon(_glyphPool, Vector2.Scale(hotspot.Position, pixelPosition), icon.Rotation, icon.Glyph);
                    glyph.SetTouchInteraction(() => _interaction.InteractedWithHotspot(hotspot));
                    if (label != null)
                        glyph.SetLabel(label);
                    glyph.SetHoldInteraction(() => _interaction.HoldingHotspot(hotspot));
                }
            }
        }

        #endregion
    }
}
