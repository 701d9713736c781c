using System.IO;
using UnityEngine;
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
        public void TheDownloadedPackagesInstallerCannotStartAndTheErrorIsShown()
        {
            using var app = new App(true);
            Click("Canvas/Dashboard/TechnicianTraining", 2f);
            var offered = Text(Menu + "Version");
            Click(Menu + "Download");
            Click("Canvas/DownloadConfirmation/ConfirmButton");
            Assert.True(Engine.RunUntil(() => Shown("Canvas/Notifications/Message"), 600));
            Engine.RunFor(0.5f);

            Assert.Equal("(1.0 100)", offered);
            Assert.Contains("msiexec", Text("Canvas/Notifications/Message"));
            Assert.Equal((true, false), (Shown(Menu + "Download"), Shown(Menu + "Progress")));
        }

        [Fact]
        public void AnOlderInstalledVersionIsOfferedTheUpdateAndAFailedLaunchIsShown()
        {
            using var app = new App(true);
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.dataPath), @"Technician Training\Technician Training.exe"), "");
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "content", "ttapp"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "content", "ttapp", "CurrentVersionInfo.json"), @"{ ""Version"": ""0.9"", ""Build"": ""90"" }");
            Click("Canvas/Dashboard/TechnicianTraining", 2f);
            var compared = (Text(Menu + "Version"), Shown(Menu + "Update"));
            Click(Menu + "Launch");

            Assert.Equal(("0.9 90 (1.0 100)", true), compared);
            Assert.Contains("Technician Training.exe", Text("Canvas/Notifications/Message"));
        }
    }
}
