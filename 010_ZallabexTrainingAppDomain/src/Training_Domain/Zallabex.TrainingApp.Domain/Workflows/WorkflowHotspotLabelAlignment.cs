/*
 * Sides a workflow hotspot label can be aligned to: left or right.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public enum WorkflowHotspotLabelAlignment
    {
        Left,
        Right
    }
}
