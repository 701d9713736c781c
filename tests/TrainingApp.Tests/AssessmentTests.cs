/*
 * Runs scored assessments on a WorkflowBed whose single phase has the sub-steps a, b and c. The
 * tests report interactions and move forward between sub-steps. FinishAssessment then resets the
 * step score service, marks it as the last step and reads the summary. Summary subscribes and runs
 * one frame, so it returns null if nothing was emitted by then.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Scores of an assessment: three points a sub-step, one lost per miss; the summary and its time bonus.</summary>
    [Collection("Engine")]
    public sealed class AssessmentTests
    {
        private readonly WorkflowBed _bed = new WorkflowBed(new[] { new[] { "a", "b", "c" } });

        [Fact]
        public void EachMissCostsAPointOfThreeAndTheSummaryAddsThemUp()
        {
            var assessment = _bed.Resolve<IAssessmentService>();
            _bed.Open(0, WorkflowState.Assessment);
            assessment.ReportBackgroundInteraction();
            _bed.Forward();
            // Trace: a has one miss, so 3-1=2; b has four misses and ends at 0, not -1; c has a
            // hotspot hit and keeps 3. Together 2+0+3=5 of 9.
            for (var miss = 0; miss < 4; miss++) assessment.ReportBackgroundInteraction();
            _bed.Forward();
            assessment.ReportHotspotInteraction();

            var summary = FinishAssessment();

            Assert.Equal(new Dictionary<string, float> { ["a"] = 2, ["b"] = 0, ["c"] = 3 }, _bed.Scores);
            Assert.Equal((5, 9, 4), (summary.Score, summary.ReachablePoints, summary.PreviousPoints));
        }

        [Fact]
        public void FinishingWithinTheEstimatedDurationEarnsTheTimeBonus()
        {
            _bed.Open(0, WorkflowState.Assessment);
            // 20 seconds pass before the finish, which the summary reports as the time (0, 20).
            Engine.RunFor(20);
            var quick = FinishAssessment();
            // Another 20 seconds pass before the summary is read again, and the final score drops
            // from 9 to 3.
            Engine.RunFor(20);
            var slow = Summary();

            Assert.Equal((3 + 6, new Vector2(0, 20)), (quick.FinalScore, quick.Time));
            Assert.Equal(3, slow.FinalScore);
        }

        private AssessmentSummary FinishAssessment()
        {
            var scores = _bed.Resolve<IAssessmentStepScoreService>();
            // Reset(null) comes before IsLast is set; both come before the summary is requested.
            scores.Reset(null);
            scores.IsLast = true;
            return Summary();
        }

        private AssessmentSummary Summary()
        {
            AssessmentSummary summary = null;
            // The subscription keeps whatever summary is emitted; one frame is run to let it
            // arrive.
            _bed.Resolve<IAssessmentSummaryService>().GetSummary().Subscribe(s => summary = s);
            Engine.RunFrame();
            return summary;
        }
    }
}
