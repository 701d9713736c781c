/*
 * A state for the site planner section. Enter highlights the section in the navigation bar, clears
 * the four selection flags, reports the section as selected and loads the site planner scene
 * additively as a child of the current scene context. Exit waits a quarter second and then unloads
 * that scene. The navigation bar's events set the flags from construction on, and Completed
 * becomes true as soon as any flag is set, telling whoever polls the state that the section is
 * done.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Domain.Workflows;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UnityEngine.SceneManagement;
    using Zenject;

    /// <summary>
    ///   The site planner section: its scene is loaded as a child of the main scene's context while the section is
    ///   open; it completes when home or another section is selected.
    /// </summary>
    internal sealed class SitePlannerSectionState
        : IState
    {
        [NotNull] private readonly INavigationBarView _navigationBar;
        [NotNull] private readonly ZenjectSceneLoader _loader;
        [NotNull] private readonly ICurrentAppSectionSelector _sectionSelector;
        [NotNull] private readonly string _sitePlannerScene;

        internal SitePlannerSectionState(
            [NotNull] INavigationBarView navigationBar,
            [NotNull] ZenjectSceneLoader sceneLoader,
            [NotNull] string sitePlannerScene,
            [NotNull] ICurrentAppSectionSelector sectionSelector)
        {
            _navigationBar = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            _loader = sceneLoader ?? throw new ArgumentNullException(nameof(sceneLoader));
            _sitePlannerScene = sitePlannerScene ?? throw new ArgumentNullException(nameof(sitePlannerScene));
            _sectionSelector = sectionSelector ?? throw new ArgumentNullException(nameof(sectionSelector));

            // These handlers are subscribed once for the object's lifetime, so clicks also
            // register while the state is inactive; Enter clears them.
            navigationBar.HomeSelected += () => HomeSelected = true;
            navigationBar.ProductsSelected += () => ProductsSelected = true;
            navigationBar.WorkflowsSelected += () => WorkflowsSelected = true;
            navigationBar.TechnicianTrainingSelected += () => TechnicianTrainingSelected = true;
        }

        internal bool HomeSelected { get; private set; }

        internal bool ProductsSelected { get; private set; }

        internal bool WorkflowsSelected { get; private set; }

        internal bool TechnicianTrainingSelected { get; private set; }

        /// <inheritdoc />
        public bool Completed => HomeSelected || ProductsSelected || WorkflowsSelected || TechnicianTrainingSelected;

        /// <inheritdoc />
        public async void Enter()
        {
            _navigationBar.HighlightSitePlanner();
            // Without this reset, a flag left from the last visit would complete the state at
            // once.
            HomeSelected = ProductsSelected = WorkflowsSelected = TechnicianTrainingSelected = false;
            _sectionSelector.SelectSection(AppSection.SitePlanner);
            // Because the method is async void, the caller continues before the scene has loaded,
            // and an exception here does not reach the caller.
            await _loader.LoadSceneAsync(_sitePlannerScene, LoadSceneMode.Additive, null, LoadSceneRelationship.Child);
        }

        /// <inheritdoc />
        public async void Exit()
        {
            await Awaiters.Seconds(0.25f); //Give a little time for animations to finish
            await SceneManager.UnloadSceneAsync(_sitePlannerScene);
        }

        /// <inheritdoc />
        public void Update(float deltaTime)
        {
        }
    }
}
