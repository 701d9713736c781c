namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Receives every user interaction with a substep's hotspots and background: touches and holds.
    /// </summary>
    public interface ICompositeInteractionReceiver : IWorkflowSubStepInteractionReceiver, IHotspotHoldReceiver
    {
    }
}
