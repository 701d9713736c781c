using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.Common.Configuration;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.TechnicianTraining;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Job 33: the technician-training selection as TechnicianTrainingInstaller joins it, against ContentServer's package.</summary>
    [Collection("Engine")]
    public sealed class TechnicianTrainingTests
    {
        [Fact]
        public void VersionsAreComparedAndTheFailuresOfLaunchAndInstallAreReported()
        {
            using var backend = new Backend();
            var errors = new List<string>();
            Application.LogCallback log = (message, _, type) => { if (type == LogType.Exception) errors.Add(message); };
            Application.logMessageReceived += log;
            Directory.CreateDirectory(Path.Combine(backend.Content, "ttapp"));
            File.WriteAllText(Path.Combine(backend.Content, "ttapp", "CurrentVersionInfo.json"), @"{ ""Version"": ""0.9"", ""Build"": ""90"" }");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.dataPath), @"Technician Training\Technician Training.exe"), "");

            var container = new DiContainer();
            container.Bind<Translations>().FromInstance(Resources.Load<Translations>("Translations"));
            container.Bind<IDataLoader>().WithId("Local").FromInstance(backend.Local);
            container.Bind<IDataExporter>().FromInstance(backend.Exporter);
            container.Bind<IApplicationStateSelector>().FromInstance(backend.State);
            container.Bind<ISessionProvider>().FromInstance(backend.Session);
            container.Bind<IUserRequestNotificationService<EntityInstallationRequest, ConfirmationOption>>()
                     .FromInstance(new UserResponseRequestService<EntityInstallationRequest, ConfirmationOption>());
            container.Bind<DownloadConfirmationPresenter>().AsSingle();
            var root = new GameObject("Root");
            root.SetActive(false);
            var confirmation = Ui.Add<DownloadConfirmationView>(root.transform, "DownloadConfirmation");
            container.Bind<IDownloadConfirmationView>().FromInstance(confirmation);
            container.Inject(confirmation);
            var installer = new GameObject("SceneContext").AddComponent<TechnicianTrainingInstaller>();
            Engine.FillSerializedFields(installer.gameObject);
            Ui.Set(Ui.Get<EnvironmentConfiguration>(installer, "_environmentConfiguration").GetEnvironments, "_technicianTrainingContentUri", new Uri(backend.Url, "tt/").ToString());
            container.Inject(installer);
            installer.InstallBindings();
            var view = Ui.Add<TechnicianTrainingSelectionView>(root.transform, "Selection");
            container.Inject(view);
            Ui.Wake(root.transform);
            var version = Ui.Get<Text>(view, "_version");
            var launch = Ui.Get<Button>(view, "_launchButton");

            Assert.True(Engine.RunUntil(() => version.text == "0.9 90 (1.0 100)", 600));
            Assert.True(Ui.Get<Button>(view, "_updateButton").gameObject.activeSelf);
            launch.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => errors.Exists(e => e.Contains("Technician Training.exe")), 600));
            Ui.Get<Button>(view, "_updateButton").onClick.Invoke();
            Ui.Get<Button>(confirmation, "_confirmButton").onClick.Invoke();
            Assert.True(Engine.RunUntil(() => errors.Exists(e => e.Contains("msiexec")), 600));

            Application.logMessageReceived -= log;
            Assert.False(launch.interactable);
            Assert.True(File.Exists(Path.Combine(backend.Content, "ttapp", "TechTraining.msi")));
        }
    }
}
