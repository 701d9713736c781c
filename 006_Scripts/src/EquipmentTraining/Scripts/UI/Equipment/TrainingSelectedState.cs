using JetBrains.Annotations;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Data;
using UnityEngine.SceneManagement;
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The main menu's default state once a training has been selected, loads the training itself.
    /// </summary>
    public sealed class TrainingSelectedState : MachineStateBase, ISecondaryNavigationLock, IDisposable
    {
        /// <summary>
        /// Initializes a new training-selected state.
        /// </summary>
        /// <param name="trainingProvider">The training provider to use.</param>
        /// <param name="backNavigation">The back navigation notification service to use.</param>
        /// <param name="load">The training load state to use.</param>
        /// <param name="secondaryNavigation">The secondary training navigation to use.</param>
        /// <param name="addressableSceneLoader">The addressable scene loader to use.</param>
        internal TrainingSelectedState
        (
            [NotNull] ICurrentEntityProvider<Training> trainingProvider,
            [NotNull] IBackNavigationNotificationService    backNavigation,
            [NotNull] TrainingLoadState                     load,
            [NotNull] SecondaryTrainingNavigation           secondaryNavigation,
            [NotNull] IAddressableSceneLoader               addressableSceneLoader
        )
        {
            if (backNavigation == null) throw new ArgumentNullException(nameof(backNavigation));
            if (load == null) throw new ArgumentNullException(nameof(load));

            _addressableSceneLoader = addressableSceneLoader ?? throw new ArgumentNullException(nameof(addressableSceneLoader));
            _secondaryNavigation = secondaryNavigation ?? throw new ArgumentNullException(nameof(secondaryNavigation));

            // The loader event and the transition from load both write _loadedScene, and the later
            // write wins.
            _addressableSceneLoader.CurrentLoadedScene += CurrentScene;
            
            backNavigation.NavigatingBack += HandleBackNavigation;

            // The exit state never completes by itself. It is left only through the transitions
            // below: back to load when the training changes, or out on back navigation. Enter
            // clears the flag so only later changes cause a reload.
            var exit = new ActionState
            {
                Completed = () => false,
                Exit      = UnloadCurrentTraining,
                Enter     = () => _trainingChanged = false
            };

            trainingProvider.Changed += HandleTrainingChange;
            
            AddTransition(DefaultState.Enter, load);

            // The scene is recorded here so UnloadCurrentTraining can unload it when the exit
            // state is left.
            AddTransition(load, exit).OnTransition((s, t) => _loadedScene = s.LoadedScene);

            AddTransition(exit, load).When(s => _trainingChanged);
            AddTransition(exit, DefaultState.Exit).When(s => _navigateBack);
        }

        /// <summary>
        /// Disposes of the state.
        /// </summary>
        public void Dispose()
        {
            _secondaryNavigation.Dispose();
        }
        
        /// <inheritdoc cref="ISecondaryNavigationLock.LockNavigation" />
        void ISecondaryNavigationLock.LockNavigation()
        {
            // While locked, back navigation requests are ignored.
            _locked = true;
        }

        /// <inheritdoc cref="ISecondaryNavigationLock.UnlockNavigation" />
        void ISecondaryNavigationLock.UnlockNavigation()
        {
            // Unlocking without a prior lock does nothing, so the navigation is not rebuilt.
            if (!_locked) return;

            _locked = false;
            // A back request made before unlocking is not acted on afterwards.
            _navigateBack = false;
            
            _secondaryNavigation.Rebuild();
        }
        
        /// <inheritdoc cref="MachineStateBase.OnEnter" />
        protected override void OnEnter()
        {
            // The flags are reset on every entry so requests from an earlier visit do not carry
            // over.
            _locked = false;
            _navigateBack = false;
            _trainingChanged = false;

            _secondaryNavigation.Rebuild();
        }

        /// <inheritdoc cref="MachineStateBase.OnExit" />
        protected override void OnExit()
        {
        }

        /// <summary>
        /// Called when the user is navigating back through the navigation service.
        /// </summary>
        private void HandleBackNavigation()
        {
            // A back press while locked also clears any earlier pending request.
            _navigateBack = !_locked;
        }

        /// <summary>
        /// Called when the currently selected training was changed.
        /// </summary>
        private void HandleTrainingChange(Training obj)
        {
            _trainingChanged = true;
        }

        /// <summary>
        /// Callback that unloads the currently selected training.
        /// </summary>
        private void UnloadCurrentTraining()
        {
            // A default Scene is not loaded, so nothing is unloaded when no training was loaded.
            // The async unload is not awaited.
            if (_loadedScene.isLoaded) SceneManager.UnloadSceneAsync(_loadedScene);
        }

        /// <summary>
        /// Callback that stores the currently loaded training scene.
        /// </summary>
        /// <param name="LoadScene">The currently loaded training scene.</param>
        public void CurrentScene(Scene LoadScene)
        {
            _loadedScene = LoadScene;
        }

        private readonly SecondaryTrainingNavigation _secondaryNavigation;

        private Scene _loadedScene;
        private bool  _locked;

        private IAddressableSceneLoader _addressableSceneLoader;
        private bool  _navigateBack;
        private bool  _trainingChanged;
    }
}
