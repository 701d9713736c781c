/*
 * Wraps another sub-step interaction receiver and drops hotspot interactions on hotspots whose
 * Interactable is false; background interactions always pass through.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowHotspotInteractionReceiver : IWorkflowSubStepInteractionReceiver
    {
        #region Collaborators

        [NotNull]
        private readonly IWorkflowSubStepInteractionReceiver _receiver;

        #endregion

        #region Constructors

        public WorkflowHotspotInteractionReceiver(
            [NotNull] IWorkflowSubStepInteractionReceiver receiver)
        {
            _receiver = receiver ?? throw new ArgumentNullException(nameof(receiver));

        }

        #endregion

        public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
        {
            // A null hotspot throws here instead of being forwarded.
            if (hotspot.Interactable) 
            {
                _receiver.InteractedWithHotspot(hotspot);
            }
        }

        public void InteractedWithBackground()
        {
            _receiver.InteractedWithBackground();
        }
    }


}
