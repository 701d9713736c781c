using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Host;
using Zallabex.TrainingApp.UI;
using Zenject;
using Xunit;
using static TrainingApp.Tests.Start;

namespace TrainingApp.Tests
{
    /// <summary>Job 1: the host's Splash scene shows the splash, restores the stored session and loads Main.</summary>
    [Collection("Engine")]
    public sealed class StartTests
    {
        [Theory]
        [InlineData(false, AuthenticationState.NotAuthenticated)]
        [InlineData(true, AuthenticationState.Authenticated)]
        public void TheSplashRestoresTheStoredSessionAndLoadsMain(bool stored, AuthenticationState expected)
        {
            Configure();
            if (stored) Await(Provider().LogIn(Demo, DemoPassword));

            SceneManager.LoadScene(HostSetup.FirstScene);
            Engine.RunFrames(2);
            var splash = Object.FindObjectOfType<SplashScreen>().gameObject;
            var shown = splash.activeInHierarchy;
            Assert.True(Engine.RunUntil(() => !splash.activeInHierarchy));

            var main = SceneManager.GetSceneByName("Main").GetRootGameObjects().Select(r => r.GetComponent<SceneContext>()).Single(c => c);
            Assert.True(shown);
            Assert.Equal(expected, main.Container.Resolve<ISessionProvider>().CurrentSession.Authenticated);
        }
    }
}
