using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Workflows;
using Xunit;
using static TrainingApp.Tests.WorkflowScene;

namespace TrainingApp.Tests
{
    /// <summary>A chosen workflow: its introduction and overview, the table configuration and the phase to learn or be assessed in.</summary>
    [Collection("Engine")]
    public sealed class WorkflowGuideTests
    {
        [Fact]
        public void TheIntroductionGivesTheEstimatedDurationAndItsInfoOpensTheOverviewPages()
        {
            using var scene = new WorkflowScene(new[] { new[] { "image1", "image2", "image3" }, new[] { "sim" } });
            scene.Select("siemens");

            var duration = Find<Text>("EstimatedDuration").text;
            Click("InfoButton");
            var tabs = Object.FindObjectsOfType<Toggle>().Where(t => t.name.StartsWith("WorkflowOverviewTabItem")).ToArray();
            var firstPage = (Shows("Goal"), Shows("Authors"), Shows("Goal text"), Shows("Authors text"));
            Click(tabs[1]);
            var secondPage = (Shows("Goal text"), Shows("Authors text"));
            Click("CloseButton");

            Assert.Equal("2 min", duration);
            Assert.Equal((true, true, true, false), firstPage);
            Assert.Equal((false, true), secondPage);
            Assert.True(Active("PhaseSelection") && !Active("Overview"));
        }
    
        [Fact]
        public void AWorkflowForSeveralTablesAsksForTheTableAndThePhaseStartsInTheChosenMode()
        {
            using var scene = new WorkflowScene(new[] { new[] { "image1", "image2" } }, new[] { new[] { "video" } });
            scene.Select("siemens", "magnus");

            var asked = Active("Configuration");
            Click(Find<WorkflowConfigurationSelectionItemView>("Magnus").GetComponentInChildren<Button>());
            var phases = Object.FindObjectsOfType<PhaseSelectionItemView>().OrderBy(p => p.transform.GetSiblingIndex()).ToArray();
            var assessable = phases.Select(p => Ui.Get<Button>(p, "_assessmentButton").interactable).ToArray();
            Click(Ui.Get<Button>(phases[0], "_assessmentButton"));

            Assert.True(asked);
            Assert.Equal("magnus", scene.Resolve<CurrentDeviceConfiguration>().currentTableType);
            Assert.Equal(new[] { true, false }, assessable);
            Assert.Equal(WorkflowState.Assessment, scene.Resolve<IWorkflowStatusService>().CurrentState);
            Assert.True(Shows("Tap the Handle.") && Shows("image1?") && !Active("BackButton"));
        }
    }
}
