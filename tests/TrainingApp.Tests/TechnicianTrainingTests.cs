using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.Host;
using Xunit;
using static TrainingApp.Tests.App;

namespace TrainingApp.Tests
{
    /// <summary>Job 33 from the program's start: the technician-training package against the test's ContentServer; here the installer and the simulator cannot start.</summary>
    [Collection("Engine")]
    public sealed class TechnicianTrainingTests
    {
        private const string Menu = "Canvas/TechnicianTrainingSelection/SelectionMenu/";

        [Fact]
        public void TheDownloadedPackagesInstallerCannotStartAndTheDownloadIsOfferedAgain()
        {
            using var app = new App(true);
            Click("Canvas/Dashboard/TechnicianTraining", 2f);
            var offered = Text(Menu + "Version");
            Click(Menu + "Download");
            Click("Canvas/DownloadConfirmation/ConfirmButton", 0f);
            Assert.True(Engine.RunUntil(() => Shown(Menu + "Progress"), 600));
            Assert.True(Engine.RunUntil(() => !Shown(Menu + "Progress"), 600));

            Assert.Equal("(1.0 100)", offered);
            Assert.True(Shown(Menu + "Download"));
        }

        [Fact]
        public void AnOlderInstalledVersionIsOfferedTheUpdateAndItsLaunchFailsQuietly()
        {
            using var app = new App(true);
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.dataPath), @"Technician Training\Technician Training.exe"), "");
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "content", "ttapp"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "content", "ttapp", "CurrentVersionInfo.json"), @"{ ""Version"": ""0.9"", ""Build"": ""90"" }");
            Click("Canvas/Dashboard/TechnicianTraining", 2f);
            var compared = (Text(Menu + "Version"), Shown(Menu + "Update"));
            Click(Menu + "Launch");

            Assert.Equal(("0.9 90 (1.0 100)", true), compared);
            Assert.False(ScreenDump.Find(Menu + "Launch").GetComponent<Button>().interactable);
        }
    }
}
