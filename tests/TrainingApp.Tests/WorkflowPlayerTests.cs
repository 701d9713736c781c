using System;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;
using static TrainingApp.Tests.WorkflowBed;

namespace TrainingApp.Tests
{
    [Collection("Engine")]
    public sealed class WorkflowPlayerTests
    {
        private static readonly WorkflowHotspotBase[] None = new WorkflowHotspotBase[0];

        private static WorkflowSubStep Step(string key) => new WorkflowSubStep(key, Text(key + " instructions"), "image-instructions", true,
            Text(key + "?"), new WorkflowAssetBase[]
            {
                new WorkflowImageAsset("image", Observable.Return(new Texture2D(200, 100)), false,
                                       new[] { new WorkflowHotspotFrame(new Vector2(100, 50), new Vector2(20, 20), true, Text("Handle")) })
            }, WorkflowInteraction.Hotspot, null);

        [Fact]
        public void Smoke()
        {
            using var scene = new WorkflowScene(Step, new[] { new[] { "a", "b" } });
            Console.WriteLine(Zallabex.TrainingApp.Host.ScreenDump.Dump());
            WorkflowScene.Click("WorkflowButton");
            Console.WriteLine(Zallabex.TrainingApp.Host.ScreenDump.Dump());
            WorkflowScene.Click("ForwardButton");
            Console.WriteLine(Zallabex.TrainingApp.Host.ScreenDump.Dump());
        }
    }
}
