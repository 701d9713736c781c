namespace Zallabex.TrainingApp
{
    using System;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Zenject;

    /// <summary>
    /// Splash Screen State.
    /// </summary>
    internal sealed class SplashScreenState
        : MachineStateBase
    {
        private readonly StateSlot _delaySlot = new StateSlot();
        private readonly float _splashDuration;
        private float _remainingTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreenState"/> class.
        /// </summary>
        /// <param name="mainScene">The main scene of the UI.</param>
        /// <param name="duration">The duration of the splash creen.</param>
        /// <param name="splashScreen">The splash screen that should be shown.</param>
        /// <param name="restoreSession">The state for session restore.</param>
        /// <param name="loader">The scene loader that should load the main application.</param>
        internal SplashScreenState(
            [NotNull] string mainScene,
            float duration,
            [NotNull] SplashScreen splashScreen,
            [NotNull] RestoreSessionState restoreSession,
            [NotNull] ZenjectSceneLoader loader)
        {
            if (splashScreen == null)
            {
                throw new ArgumentNullException(nameof(splashScreen));
            }

            if (restoreSession == null)
            {
                throw new ArgumentNullException(nameof(restoreSession));
            }

            _splashDuration = duration;

            // The main scene loads additively with a child container of this scene's container.
            var buildAppState = new AsyncOperationState(
                () => loader.LoadSceneAsync(mainScene, LoadSceneMode.Additive, null, LoadSceneRelationship.Child));
            var showViewState = new ShowViewState(splashScreen);
            var fadeOutState = new FadeOutViewState(splashScreen);

            // Sequence: show splash, restore session, load main scene, wait out the remaining
            // time, fade out, exit.
            AddTransition(DefaultState.Enter, showViewState);
            AddTransition(showViewState, restoreSession);
            AddTransition(restoreSession, buildAppState);

            // The delay is built when loading ends, from time left since entry. With a 3 s
            // duration and 2 s spent loading, it waits 1 s. It is zero or negative if loading took
            // longer.
            AddTransition(buildAppState, _delaySlot)
                .OnTransition((restore, delay) => delay.SetState(new DelayState(_remainingTime)));

            AddTransition(_delaySlot, fadeOutState);
            AddTransition(fadeOutState, DefaultState.Exit);
        }

        /// <inheritdoc />
        protected override void OnEnter()
        {
            // Restarted on every entry so a second run gets the full duration.
            _remainingTime = _splashDuration;
        }

        /// <inheritdoc />
        protected override void OnExit()
        {
        }

        /// <inheritdoc />
        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            // Child states update first, then the countdown drops by the same frame time.
            _remainingTime -= deltaTime;
        }
    }
}
