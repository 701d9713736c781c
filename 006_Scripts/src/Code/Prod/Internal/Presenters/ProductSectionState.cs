/*
 * Models the step where the user browses product sections: it loads the products scene additively
 * on entry and unloads it on exit. The constructor subscribes to four navigation bar events, each
 * of which only raises its own flag; Completed turns true as soon as any flag is set, and the
 * flags tell which section was asked for. Enter clears the flags, so a choice made during an
 * earlier visit does not end the new one at once.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using UnityEngine.SceneManagement;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The state when the user navigates within the sections of products.
    /// </summary>
    internal sealed class ProductSectionState : IState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSectionState"/> class.
        /// </summary>
        internal ProductSectionState(
                [NotNull] INavigationBarView navigationBar,
                [NotNull] ZenjectSceneLoader sceneLoader,
                [NotNull] string productsScene,
                [NotNull] ICurrentAppSectionSelector sectionSelector,
                [NotNull] SecondaryNavigationPresenter secondaryNavigation)
        {
            _navigationBar = navigationBar
                     ?? throw new ArgumentNullException(nameof(navigationBar));
            _loader = sceneLoader ?? throw new ArgumentNullException(nameof(sceneLoader));
            _productsScene = productsScene
                     ?? throw new ArgumentNullException(nameof(productsScene));
            _sectionSelector = sectionSelector
                    ?? throw new ArgumentNullException(nameof(sectionSelector));        
            _secondaryNavigation = secondaryNavigation
                    ?? throw new ArgumentNullException(nameof(secondaryNavigation));
            
            // These handlers stay attached for the object's life, so selections made while the
            // state is not active still set flags; Enter's reset clears them.
            navigationBar.HomeSelected += HandleHomeSelected;
            navigationBar.WorkflowsSelected += HandleWorkflowsSelected;
            navigationBar.SitePlannerSelected += HandleSitePlannerSelected;
            navigationBar.TechnicianTrainingSelected += HandleTechnicianTrainingSelected;
        }


        /// <summary>
        /// Each flag stays true until the next Enter resets it.
        /// </summary>
        internal bool HomeSelected { get; private set; }
        internal bool WorkflowsSelected { get; private set; }
        internal bool SitePlannerSelected { get; private set; }
        internal bool TechnicianTrainingSelected { get; private set; }

        #region FrankenBit.Utilities.IState

        /// <inheritdoc cref="IState.Completed"/>
        public bool Completed => WorkflowsSelected || HomeSelected || SitePlannerSelected || TechnicianTrainingSelected;


        /// <inheritdoc cref="IState.Enter"/>
        public async void Enter()
        {
            _secondaryNavigation.Hide();
            _navigationBar.HighlightProducts();
            // Enter is async void, so its caller resumes at the first await; the flags are cleared
            // before it so Completed is already false by then.
            HomeSelected = WorkflowsSelected = SitePlannerSelected = TechnicianTrainingSelected = false;
            await _loader.LoadSceneAsync(_productsScene, LoadSceneMode.Additive);
            // Runs only once the additive load has finished, some time after Enter has returned to
            // its caller.
            _sectionSelector.SelectSection(AppSection.Equipment);
        }


        /// <inheritdoc cref="IState.Exit"/>
        public async void Exit()
        {
            // Exit also returns at once; the unload starts a quarter second later and runs on its
            // own.
            await Awaiters.Seconds(0.25f);
            await SceneManager.UnloadSceneAsync(_productsScene);
        }


        /// <inheritdoc cref="IState.Update"/>
        public void Update(float deltaTime)
        {
        }

        #endregion


        private void HandleHomeSelected()
        {
            HomeSelected = true;
        }

        private void HandleWorkflowsSelected()
        {
            WorkflowsSelected = true;
        }


        private void HandleSitePlannerSelected()
        {
            SitePlannerSelected = true;
        }

        private void HandleTechnicianTrainingSelected()
        {
            TechnicianTrainingSelected = true;
        }

        private readonly INavigationBarView _navigationBar;
        private readonly ZenjectSceneLoader _loader;
        private readonly string _productsScene;
        [NotNull]
        private readonly ICurrentAppSectionSelector _sectionSelector;
        [NotNull]
        private SecondaryNavigationPresenter _secondaryNavigation;
    }
}
