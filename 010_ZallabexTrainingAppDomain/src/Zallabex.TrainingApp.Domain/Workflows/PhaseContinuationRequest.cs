namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// request to be sent when a <see cref="WorkflowPhase"/> is to be continued
    /// </summary>
    public sealed class PhaseContinuationRequest
    {
    }
}
