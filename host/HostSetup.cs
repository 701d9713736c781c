// The host's setup: the app's folders, the settings assets and the scene builders, as the Unity player would have them.
using System;
using System.Diagnostics;
using System.IO;
using Amazon.CognitoIdentityProvider;
using UnityEngine;
using Zallabex.Common.Configuration;
using Zallabex.TrainingApp.Host.Scenes;

namespace Zallabex.TrainingApp.Host
{
    internal static class HostSetup
    {
        internal const string FirstScene = SplashScene.Name;

        // root: the repository (settings/ and the shipped data); work: the folder the app writes to.
        internal static void Configure(string root, string work)
        {
            Engine.SettingsFolder = Path.Combine(root, "settings");
            Engine.SetFolders(Path.Combine(work, "persistent"), Path.Combine(work, "streaming"), Path.Combine(work, "data"), Path.Combine(work, "cache"));
            foreach (var folder in new[] { Application.persistentDataPath, Application.streamingAssetsPath, Application.temporaryCachePath })
            {
                Directory.CreateDirectory(folder);
            }

            // The sign-in stand-in's users: a copy of the shipped ones, so that runs change only the copy.
            var users = Path.Combine(work, "cognito-users.json");
            if (!File.Exists(users)) File.Copy(Path.Combine(root, "host", "cognito-users.json"), users);
            AmazonCognitoIdentityProviderClient.UsersFile = users;

            global::ALRAREL.ALRAREL_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab);
            Engine.RegisterSceneBuilder(SplashScene.Name, SplashScene.Build);
            Engine.RegisterSceneBuilder(MainScene.Name, MainScene.Build);
            Engine.RegisterSceneBuilder(BiplaneSimulationScene.Name, BiplaneSimulationScene.Build);
            Engine.RegisterSceneBuilder(CeilingSimulationScene.Name, CeilingSimulationScene.Build);
            Engine.RegisterSceneBuilder(MultitomRaxSimulationScene.Name, MultitomRaxSimulationScene.Build);
            Engine.RegisterSceneBuilder(FloorSimulationScene.Name, FloorSimulationScene.Build);
            Engine.RegisterSceneBuilder(PhenoSimulationScene.Name, PhenoSimulationScene.Build);
            Engine.RegisterSceneBuilder(WorkflowsScene.Name, WorkflowsScene.Build);
            Engine.RegisterSceneBuilder(TechnicianTrainingScene.Name, TechnicianTrainingScene.Build);
            Engine.RegisterSceneBuilder(SiteViewerScene.Name, SiteViewerScene.Build);
            Engine.RegisterSceneBuilder(SitePlannerScene.Name, SitePlannerScene.Build);
            Engine.RegisterSceneBuilder(ProductsScene.Name, ProductsScene.Build);
            Engine.RegisterSceneBuilder(SystemIntroductionScene.Name, SystemIntroductionScene.Build);
        }

        // The backend stand-in on 127.0.0.1 at the port of the settings' backend URL, serving the data folder given or a
        // copy of its data (it stores what it is sent); it stops when its standard input closes, so it ends with the host.
        internal static Process StartContentServer(string root, string work, string data = null)
        {
            var port = new Uri(Resources.Load<Environments>("Environments").GetEGBackendURL).Port;
            data ??= Path.Combine(work, "content");
            if (!Directory.Exists(data))
            {
                var shipped = Path.Combine(root, "stubs", "ContentServer", "data");
                foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
                {
                    var copy = Path.Combine(data, Path.GetRelativePath(shipped, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }

            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            foreach (var argument in new[] { Path.Combine(AppContext.BaseDirectory, "ContentServer.dll"), port.ToString(), data })
            {
                start.ArgumentList.Add(argument);
            }
            var server = Process.Start(start);
            Console.Error.WriteLine(server.StandardOutput.ReadLine());
            return server;
        }
    }
}
