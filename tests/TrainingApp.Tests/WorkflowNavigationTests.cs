using UnityEngine;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Sub-step navigation across steps and phases, and where a phase starts.</summary>
    [Collection("Engine")]
    public sealed class WorkflowNavigationTests
    {
        private readonly WorkflowBed _bed = new WorkflowBed(new[] { new[] { "a", "b" }, new[] { "c" } }, new[] { new[] { "d", "e" } });

        [Fact]
        public void ForwardGoesThroughSubStepsStepsAndIntoTheNextPhase()
        {
            _bed.Open(0);
            Assert.Equal("a", _bed.SubStep);

            _bed.Forward();
            Assert.Equal("b", _bed.SubStep);
            _bed.Forward();
            Assert.Equal("c", _bed.SubStep);
            Assert.True(_bed.Navigation.IsAtEnd);

            _bed.Forward();
            Assert.Equal(("p1", "d"), (_bed.Phase, _bed.SubStep));
        }

        [Fact]
        public void BackGoesToThePreviousStepsLastSubStepAndIntoThePreviousPhase()
        {
            _bed.Open(0);
            _bed.Forward();
            _bed.Forward();

            _bed.Back();
            Assert.Equal("b", _bed.SubStep);

            _bed.Progress.Clear();
            _bed.Open(1);
            Assert.False(_bed.Navigation.CanNavigateBack);
            _bed.Back();
            Assert.Equal(("p0", "a"), (_bed.Phase, _bed.SubStep));
        }

        [Fact]
        public void AnAssessmentAlwaysStartsAtThePhaseStart()
        {
            _bed.Progress["p0"] = new WorkflowProgress("p0s0", "b");

            _bed.Open(0, WorkflowState.Assessment);

            Assert.Equal("a", _bed.SubStep);
        }
    }
}
