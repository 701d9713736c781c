/*
 * Receives the non-null workflow hotspot that is currently being held.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IHotspotHoldReceiver
    {
        void HoldingHotspot([NotNull] WorkflowHotspotBase hotspot);
    }
}
