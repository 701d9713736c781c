using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// CurrentPoints is read-only and grows through Add; Reseted signals a reset.
    /// </summary>
    public interface IAssessmentScoreCountService
    {
        event Action Reseted;
        int CurrentPoints { get; }
        int ReachablePoints { get; set; }
        int PreviousPoints { get; set; }

        /// <summary>
        /// Adds points to the current score.
        /// </summary>
        /// <param name="amount">Points to add.</param>
        void Add(int amount);
    }
}
