using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IAssessmentStepScoreService
    {
        /// <summary>
        /// IsLast is set by callers, not derived here. Reset accepts a null address.
        /// </summary>
        bool IsLast { get; set; }

        /// <summary>
        /// Reduces current score by step size
        /// </summary>
        void Reduce();

        /// <summary>
        /// Resets current state score to zero.
        /// </summary>
        void Reset([CanBeNull] WorkflowSubStepAddress workflowSubStepAddress);
    }
}
