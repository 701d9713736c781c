/*
 * Nested state machine for a selected site. Entering clears secondary navigation, then a
 * SiteLoadState runs, and the loaded scene is stored when it hands over to an idle state. The idle
 * state shows the navigation bar without a background and never reports completion, so it lasts
 * until the machine leaves it. Its exit hides the navigation, restores the background and unloads
 * the stored scene if that scene is still loaded.
 */
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;
using UnityEngine.SceneManagement;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    internal sealed class SiteSelectedState : MachineStateBase
    {
        /// <summary>
        /// Gets the currently loaded scene.
        /// </summary>
        private Scene _loadedScene;
        
        /// <summary>
        /// Gets the navigation service.
        /// </summary>
        [NotNull] private ISecondaryNavigationService _secondaryNavigation;

        /// <summary>
        /// Gets the main navigation.
        /// </summary>
        [NotNull]
        private readonly SecondaryNavigationPresenter _navigation;

        /// <summary>
        /// Gets a value whether the navigate back event has been triggered;.
        /// </summary>
        public bool NavigateBack;

        internal SiteSelectedState(
            [NotNull] ISecondaryNavigationService secondaryNavigation,
            [NotNull] SecondaryNavigationPresenter navigation,
            [NotNull] SiteLoadState load)
        {
            if (load == null) throw new ArgumentNullException(nameof(load));
            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _secondaryNavigation =
                secondaryNavigation ?? throw new ArgumentNullException(nameof(secondaryNavigation));

            // Because Completed always returns false, this state stays active until an outer
            // transition or exit leaves it.
            var idleState = new ActionState
            {
                Enter = OnSiteLoaded,
                Completed = () => false,
                Exit = UnloadCurrentTraining
            };
            
            AddTransition(DefaultState.Enter, load);
            
            // LoadedScene is copied from the finishing load state here because the idle state's
            // exit needs it to unload the scene.
            AddTransition(load, idleState)
                .OnTransition((s, t) =>
                {
                    _loadedScene = s.LoadedScene;
                });
        }

        protected override void OnEnter()
        {
            _secondaryNavigation.Clear();
            NavigateBack = false;
        }

        protected override void OnExit()
        {
        }

        private void OnSiteLoaded()
        {
            _navigation.Show();
            _navigation.SetBackground(false);
        }

        private void UnloadCurrentTraining()
        {
            _navigation.Hide();
            _navigation.SetBackground(true);
            // _loadedScene stays at its default value if the load transition never ran. A default
            // Scene reports isLoaded as false, so nothing is unloaded in that case.
            if (_loadedScene.isLoaded)
            {
                SceneManager.UnloadSceneAsync(_loadedScene);
            }
        }
    }
}
