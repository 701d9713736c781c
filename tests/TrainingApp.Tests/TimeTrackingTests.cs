using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using UnityEngine;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The time spent in a phase: kept between runs, paused time left out.</summary>
    [Collection("Engine")]
    public sealed class TimeTrackingTests
    {
        private readonly WorkflowBed _bed = new WorkflowBed(new[] { new[] { "a", "b" }, new[] { "c" } }, new[] { new[] { "d" } });

        [Fact]
        public void FinishingCountsTheStoredTimeAndTheUnpausedTimeSince()
        {
            _bed.Times["p0"] = 5f;
            var tracking = _bed.Resolve<ITimeTrackingService>();
            _bed.Reopen(0, WorkflowProgressOption.Continue);

            Engine.RunFor(2);
            tracking.Pause();
            Engine.RunFor(3);
            tracking.Resume();
            Engine.RunFor(1);

            Assert.Equal(8f, tracking.FinishTracking(), 0.05f);
            Assert.Equal(8f, _bed.Times["p0"], 0.05f);
        }

        [Fact]
        public void ARestartedPhaseCountsFromNoughtAndLeavingItStoresItsTime()
        {
            _bed.Times["p0"] = 5f;
            _bed.Reopen(0, WorkflowProgressOption.Restart);

            Engine.RunFor(2);
            _bed.Resolve<IEntitySelector<WorkflowPhase>>().Select(_bed.Phases[1]);

            Assert.Equal(2f, _bed.Times["p0"], 0.05f);
        }
    }
}
