// The Splash scene, the first one: its context with the authentication installer, the runner of the splash state
// machine (it restores the stored session and loads Main) and the splash view.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.UI;
using Zenject;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class SplashScene
    {
        internal const string Name = "Splash";

        internal static void Build(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            var installer = new GameObject("AuthenticationInstaller").AddComponent<AuthenticationInstaller>();
            Engine.FillSerializedFields(installer.gameObject);
            new GameObject("SplashScreenRunner").AddComponent<SplashScreenRunner>();

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var splash = new GameObject("SplashScreen", typeof(RectTransform), typeof(SplashScreen));
            splash.transform.SetParent(canvas.transform, false);
            var title = new GameObject("Title", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            title.transform.SetParent(splash.transform, false);
            title.text = "Zallabex Training App";

            new GameObject("EventSystem").AddComponent<EventSystem>();
        }
    }
}
