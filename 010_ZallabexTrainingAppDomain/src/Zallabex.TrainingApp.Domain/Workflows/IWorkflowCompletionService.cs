/*
 * Holds the current workflow and phase keys, answers completion queries by workflow and phase key,
 * and exposes update, load-all and submit operations.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowCompletionService
    {
        string CurrentPhase { get; set; }
        string CurrentWorkflow { get; set; }
        bool IsWorkflowPhaseCompleted(string workflow, string phase);
        bool IsWorkflowCompleted(string workflow);
        void UpdateCompletionState(bool phaseCompletion);
        void LoadAllWorkflowCompletions();
        void SubmitCompletionStates();
    }
}
