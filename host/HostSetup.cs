// The host's setup: the app's folders, the settings assets and the scene builders, as the Unity player would have them.
using System.IO;
using UnityEngine;
using Zallabex.TrainingApp.Host.Scenes;

namespace Zallabex.TrainingApp.Host
{
    internal static class HostSetup
    {
        internal const string FirstScene = "Splash";

        // root: the repository (settings/ and the shipped data); work: the folder the app writes to.
        internal static void Configure(string root, string work)
        {
            Engine.SettingsFolder = Path.Combine(root, "settings");
            Engine.SetFolders(Path.Combine(work, "persistent"), Path.Combine(work, "streaming"), Path.Combine(work, "data"), Path.Combine(work, "cache"));
            foreach (var folder in new[] { Application.persistentDataPath, Application.streamingAssetsPath, Application.temporaryCachePath })
            {
                Directory.CreateDirectory(folder);
            }

            Engine.RegisterSceneBuilder(BiplaneSimulationScene.Name, BiplaneSimulationScene.Build);
            Engine.RegisterSceneBuilder(CeilingSimulationScene.Name, CeilingSimulationScene.Build);
            Engine.RegisterSceneBuilder(MultitomRaxSimulationScene.Name, MultitomRaxSimulationScene.Build);
        }
    }
}
