/*
 * Kinds of workflow interaction, covering idle, hotspots, scrubbing, video control, simulation,
 * assessment, observation, navigation and confirmation.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public enum WorkflowInteraction
    {
        Idle,
        Hotspot,
        Scrubber,
        VideoControl,
        Continue,
        Simulation,
        AssessmentOnly,
        AssessmentWithFeedback,
        Observation,
        Navigation,
        Confirmation
    }
}
