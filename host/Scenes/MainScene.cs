// The Main scene, loaded by the splash as a child of its context. So far it holds its context and an empty canvas:
// MainInstaller, MainState and the views come in with the main installer.
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class MainScene
    {
        internal const string Name = "Main";

        internal static void Build(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ContractNames = new[] { Name };
            new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        }
    }
}
