/*
 * Runs the workflow-guides section. On entry it hides secondary navigation, highlights workflows,
 * clears the selection flags, additively loads the workflows scene as a child scene, and then
 * marks WorkflowGuides as the current section. The four navigation-bar events are wired once in
 * the constructor, and each sets one flag. The state is Completed as soon as any flag is set, so
 * callers read the flags to see which section was chosen. Enter and Exit are async void, so they
 * return before loading or unloading finishes.
 */
#region Using Directives

using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using UnityEngine.SceneManagement;
using Zenject;

#endregion

namespace Zallabex.TrainingApp
{
    internal sealed class WorkflowSectionState : IState
    {
        private readonly INavigationBarView _navigationBar;
        private readonly ZenjectSceneLoader _loader;
        private readonly string _workflowsScene;
        [NotNull] private SecondaryNavigationPresenter _secondaryNavigation;
        [NotNull] private readonly ICurrentAppSectionSelector _sectionSelector;

        internal bool HomeSelected { get; private set; }
        internal bool ProductsSelected { get; private set; }
        internal bool SitePlannerSelected { get; private set; }
        internal bool TechnicianTrainingSelected { get; private set; }

        internal WorkflowSectionState([NotNull] INavigationBarView navigationBar, [NotNull] ZenjectSceneLoader sceneLoader, [NotNull] string workflowsScene, [NotNull] ICurrentAppSectionSelector sectionSelector, [NotNull] SecondaryNavigationPresenter secondaryNavigation)
        {
            _navigationBar = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            _loader = sceneLoader ?? throw new ArgumentNullException(nameof(sceneLoader));
            _workflowsScene = workflowsScene ?? throw new ArgumentNullException(nameof(workflowsScene));
            _secondaryNavigation = secondaryNavigation ?? throw new ArgumentNullException(nameof(secondaryNavigation));
            _sectionSelector = sectionSelector;

            navigationBar.HomeSelected += HandleHomeSelected;
            navigationBar.ProductsSelected += HandleProductsSelected;
            navigationBar.SitePlannerSelected += HandleSitePlannerSelected;
            navigationBar.TechnicianTrainingSelected += HandleTechnicianTrainingSelected;
        }

        #region Implementation of IState

        /// <summary>
        /// Several flags can be true at once if the bar raises more than one event before this is
        /// read.
        /// </summary>
        public bool Completed => ProductsSelected || HomeSelected || SitePlannerSelected || TechnicianTrainingSelected;

        public async void Enter()
        {
            _secondaryNavigation.Hide();
            _navigationBar.HighlightWorkflows();

            // Flags are cleared before the load starts, so a selection made while the scene is
            // still loading still counts.
            HomeSelected = ProductsSelected = SitePlannerSelected = TechnicianTrainingSelected = false;
            await _loader.LoadSceneAsync(_workflowsScene, LoadSceneMode.Additive, null, LoadSceneRelationship.Child);
            // Runs only after the load finishes, once the workflows scene is present.
            _sectionSelector.SelectSection(AppSection.WorkflowGuides);
        }

        public async void Exit()
        {
            // Waits a quarter second before unloading, and the caller carries on during this delay
            // because Exit has already returned.
            await Awaiters.Seconds(0.25f);
            await SceneManager.UnloadSceneAsync(_workflowsScene);
        }

        public void Update(float deltaTime)
        {
        }

        #endregion

        #region Navigation

        private void HandleHomeSelected()
        {
            HomeSelected = true;
        }

        private void HandleProductsSelected()
        {
            ProductsSelected = true;
        }

        private void HandleSitePlannerSelected()
        {
            SitePlannerSelected = true;
        }

        private void HandleTechnicianTrainingSelected()
        {
            TechnicianTrainingSelected = true;
        }

        #endregion Navigation
    }
}
