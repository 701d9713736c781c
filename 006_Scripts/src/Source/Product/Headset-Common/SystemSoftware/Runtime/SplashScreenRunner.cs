namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UnityEngine;
    using Zallabex.Common.Configuration;
    using Zenject;

    /// <summary>
    /// Runs the splash scene: shows the splash screen, restores the stored session, loads the main scene
    /// and fades the splash screen out.
    /// </summary>
    internal sealed class SplashScreenRunner
        : StateMachineRunnerBase
    {
        [SerializeField]
        [Tooltip("The minimum number of seconds the splash screen is shown.")]
        private float _splashDuration = 2f;

        [Inject]
        private void Construct(
            [NotNull] EnvironmentConfiguration configuration,
            [NotNull] SplashScreen splashScreen,
            [NotNull] RestoreSessionState restoreSession,
            [NotNull] ZenjectSceneLoader loader)
        {
            var splash = new SplashScreenState(
                configuration.GetMainScene, _splashDuration, splashScreen, restoreSession, loader);
            AddTransition(DefaultState.Enter, splash);
            AddTransition(splash, DefaultState.Exit);
        }
    }
}
