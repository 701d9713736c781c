using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Host.Scenes;
using Zallabex.TrainingApp.UI.Workflows;
using Xunit;
using static TrainingApp.Tests.WorkflowScene;

namespace TrainingApp.Tests
{
    /// <summary>The step player: an image with its hotspots and instructions, a video slice with its scrubber, a simulation step.</summary>
    [Collection("Engine")]
    public sealed class WorkflowPlayerTests
    {
        [Fact]
        public void AnImageStepPlacesItsHotspotsListsItsInstructionsInTurnAndTheHotspotLeadsOn()
        {
            using var scene = new WorkflowScene(new[] { new[] { "image1", "image2" } });
            scene.Select("siemens");
            Click("WorkflowButton");

            var frame = Find<RectTransform>("WorkflowHotspotFrameView(Clone)");
            var first = (Shows("image1 instructions"), Shows("1."), Shows("Grip it."), Shows("Pull it."));
            Engine.RunFor(1f);
            var second = (Shows("2."), Shows("Pull it."));
            Click(frame);

            Assert.Equal((new Vector2(0.5f, 0.3f), new Vector2(0.6f, 0.5f)), (frame.anchorMin, frame.anchorMax));
            Assert.Equal((true, true, true, false), first);
            Assert.Equal((true, true), second);
            Assert.True(Shows("image2 instructions"));
        }

        [Fact]
        public void AVideoStepPlaysItsSliceAndTheScrubberSeeksWithinIt()
        {
            using var scene = new WorkflowScene(new[] { new[] { "video" } });
            scene.Select("siemens");
            Click("WorkflowButton");
            var player = Find<MediaPlayer>("Player1").Control;
            var start = player.GetCurrentTimeMs();

            Find<WorkflowSliderView>("Scrubber").GetComponentInChildren<Slider>().value = 0.5f;
            Engine.RunFrame();

            Assert.Equal((2000f, 4000f), (start, player.GetCurrentTimeMs()));
            Assert.True(Active("Video"));
        }

        [Fact]
        public void ASimulationStepKeepsNextDisabledUntilItsTargetIsReached()
        {
            using var scene = new WorkflowScene(new[] { new[] { "sim", "image1" } });
            foreach (var unit in new[] { "ControlUnitSiemens", "ControlUnitMagnus" }) SimulationParts.StepCameras(new GameObject(unit).transform);
            scene.Select("siemens");
            Click("WorkflowButton");
            var targets = scene.Resolve<IAxisTargetStateListener>();

            targets.UpdateTargetState("floor", AxisTargetState.NotReached);
            Engine.RunFrames(2);
            var before = Find<Button>("ForwardButton").interactable;
            targets.UpdateTargetState("floor", AxisTargetState.Reached);
            Engine.RunFrames(2);
            Click("ForwardButton");

            Assert.False(before);
            Assert.True(Shows("image1 instructions"));
        }
    }
}
