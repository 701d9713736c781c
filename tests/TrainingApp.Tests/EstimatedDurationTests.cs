/*
 * Builds a WorkflowBed with two phases from three assets and asks the time estimation services for
 * the first phase's duration and for the whole workflow's. Wait blocks until each observable gives
 * its value.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Estimated durations: a video its length plus the fallback, a simulation its own time, other assets the fallback.</summary>
    [Collection("Engine")]
    public sealed class EstimatedDurationTests
    {
        [Fact]
        public void AWorkflowTakesTheSumOfItsAssetsEstimates()
        {
            var none = new WorkflowHotspotBase[0];
            var assets = new Dictionary<string, WorkflowAssetBase>
            {
                ["image"] = new WorkflowImageAsset("image", Observable.Empty<Texture2D>(), false, none),
                ["video"] = new WorkflowVideoAsset("video", "v.mp4", TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(90), none, true),
                ["simulation"] = new WorkflowSimulationAsset("simulation", "MainCamera", none)
            };
            var bed = new WorkflowBed(k => assets[k], new[] { new[] { "image", "video" } }, new[] { new[] { "simulation" } });

            var phase = bed.Resolve<ITimeEstimationService<WorkflowPhase>>().GetDuration(bed.Phases[0]).Wait();
            var workflow = bed.Resolve<ITimeEstimationService<InstallableWorkflow>>().GetDuration(bed.Workflow).Wait();

            // The phase of image and video comes to 80 seconds. The workflow adds the second
            // phase, which holds only the simulation, so the simulation contributes 60: 80+60=140.
            Assert.Equal(TimeSpan.FromSeconds(10 + 10 + 60), phase);
            Assert.Equal(TimeSpan.FromSeconds(80 + 60), workflow);
        }
    }
}
