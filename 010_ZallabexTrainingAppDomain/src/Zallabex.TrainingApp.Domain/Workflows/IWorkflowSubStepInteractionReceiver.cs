/*
 * Receives sub-step interactions, either with a specific non-null hotspot or with the background.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowSubStepInteractionReceiver
    {
        void InteractedWithHotspot([NotNull] WorkflowHotspotBase hotspot);
        void InteractedWithBackground();
    }
}
