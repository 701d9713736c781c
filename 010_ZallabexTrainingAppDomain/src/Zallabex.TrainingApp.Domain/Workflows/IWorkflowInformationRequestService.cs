namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a service to request workflow information
    /// </summary>
    public interface IWorkflowInformationRequestService
    {
        /// <summary>
        /// Requests workflow information
        /// </summary>
        void RequestInformation();
    }
}
