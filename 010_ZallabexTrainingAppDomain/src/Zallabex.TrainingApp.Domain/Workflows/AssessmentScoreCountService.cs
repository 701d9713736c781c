using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Sums the points of an assessment's steps; setting the reachable points starts a new count.
    /// </summary>
    [UsedImplicitly]
    public sealed class AssessmentScoreCountService : IAssessmentScoreCountService
    {
        private int _reachablePoints;

        public event Action Reseted;

        public int CurrentPoints { get; private set; }

        public int PreviousPoints { get; set; }

        public int ReachablePoints
        {
            get => _reachablePoints;
            set
            {
                _reachablePoints = value;
                CurrentPoints = 0;
                Reseted?.Invoke();
            }
        }

        public void Add(int amount)
        {
            CurrentPoints += amount;
        }
    }
}
