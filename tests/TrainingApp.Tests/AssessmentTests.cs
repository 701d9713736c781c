using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.UI.Workflows;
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
            Engine.RunFor(20);
            var quick = FinishAssessment();
            Engine.RunFor(20);
            var slow = Summary();

            Assert.Equal((3 + 6, new Vector2(0, 20)), (quick.FinalScore, quick.Time));
            Assert.Equal(3, slow.FinalScore);
        }

        [Fact]
        public void InTheStepPlayerAWrongTapCostsAnAttemptAndTheSummaryShowsPointsTimeBonusAndThePreviousScore()
        {
            using var scene = new WorkflowScene(new[] { new[] { "image1", "image2" } });
            scene.Select("siemens");
            WorkflowScene.Click(Ui.Get<Button>(Object.FindObjectOfType<PhaseSelectionItemView>(), "_assessmentButton"));

            for (var miss = 0; miss < 3; miss++) WorkflowScene.Click("Image");
            var next = WorkflowScene.Shows("image2?");
            WorkflowScene.Click(WorkflowScene.Find<RectTransform>("WorkflowHotspotFrameView(Clone)"));

            Assert.True(next);
            Assert.Equal(new[] { "Alert Two attempts left.", "Alert One attempt left.", "Error No attempts left.", "Confirmation That is right." },
                         scene.Notifications.Select(n => $"{n.Type} {n.Message.GetText("EN")}"));
            Assert.Equal(new[] { "3 / 6", "6", "9 / 6", "4" }, new[] { "ScoreText", "BonusText", "FinalText", "PreviousScoreText" }
                             .Select(t => WorkflowScene.Find<Text>(t).text));
        }

        private AssessmentSummary FinishAssessment()
        {
            var scores = _bed.Resolve<IAssessmentStepScoreService>();
            scores.Reset(null);
            scores.IsLast = true;
            return Summary();
        }

        private AssessmentSummary Summary()
        {
            AssessmentSummary summary = null;
            _bed.Resolve<IAssessmentSummaryService>().GetSummary().Subscribe(s => summary = s);
            Engine.RunFrame();
            return summary;
        }
    }
}
