/*
 * Presents two receivers as one. Hotspot holds go to the hold receiver, while hotspot touches and
 * background touches go to the touch receiver, so callers need a single object that implements
 * every interface.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ICompositeInteractionReceiver" />
    [UsedImplicitly]
    public sealed class CompositeInteractionReceiver : ICompositeInteractionReceiver, IHotspotHoldReceiver, IWorkflowSubStepInteractionReceiver
    {
        [NotNull] private readonly IWorkflowSubStepInteractionReceiver _touchReceiver;
        [NotNull] private readonly IHotspotHoldReceiver _holdReceiver;

        /// <inheritdoc />
        public CompositeInteractionReceiver([NotNull] IWorkflowSubStepInteractionReceiver touchReceiver,
                                            [NotNull] IHotspotHoldReceiver holdReceiver)
        {
            // Both collaborators are required; a null argument fails construction at once rather
            // than on the first forwarded event.
            _touchReceiver = touchReceiver ?? throw new ArgumentNullException(nameof(touchReceiver));
            _holdReceiver = holdReceiver ?? throw new ArgumentNullException(nameof(holdReceiver));
        }

        /// <inheritdoc />
        public void HoldingHotspot(WorkflowHotspotBase hotspot)
        {
            // Holds are never sent to the touch receiver, and touches are never sent to the hold
            // receiver.
            _holdReceiver.HoldingHotspot(hotspot);
        }

        /// <inheritdoc />
        public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
        {
            _touchReceiver.InteractedWithHotspot(hotspot);
        }

        /// <inheritdoc />
        public void InteractedWithBackground()
        {
            _touchReceiver.InteractedWithBackground();
        }
    }
}
