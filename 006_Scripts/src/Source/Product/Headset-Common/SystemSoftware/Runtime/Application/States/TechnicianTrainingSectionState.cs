namespace Zallabex.TrainingApp
{
    using Domain.Workflows;
    using FrankenBit.Utilities;
    using UI;
    using UnityEngine;
    using Zenject;
    using JetBrains.Annotations;
    using System;
    using UnityEngine.SceneManagement;

    /// <summary>
    ///   Performs navigation back within the Technician Training section.
    /// </summary>
    internal sealed class TechnicianTrainingSectionState
        : IState
    {
        private readonly INavigationBarView _navigationBar;
        private readonly ZenjectSceneLoader _loader;

        [NotNull] private readonly ICurrentAppSectionSelector _sectionSelector;
        private readonly string _technicianTrainingScene;

        /// <summary>
        ///   Gets whether home has been selected.
        /// </summary>
        internal bool HomeSelected
        {
            get;
            private set;
        }

        /// <summary>
        ///   Gets whether products section has been selected.
        /// </summary>
        internal bool ProductsSelected
        {
            get;
            private set;
        }

        /// <summary>
        ///   Gets whether workflows section has been selected.
        /// </summary>
        internal bool WorkflowsSelected
        {
            get;
            private set;
        }

        /// <summary>
        ///   Gets whether siteplanner section has been selected.
        /// </summary>
        internal bool SiteplannerSelected
        {
            get;
            private set;
        }

        /// <summary>
        ///   Gets whether technician training section has been selected.
        /// </summary>
        internal bool TechnicianTrainingSelected
        {
            get;
            private set;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="TechnicianTrainingSectionState" /> class.
        /// </summary>
        /// <param name="navigationBar">
        ///   The view for the navigation bar.
        /// </param>
        /// <param name="sceneLoader"> The scene loader that should be used to load and unload scenes. </param>
        /// <param name="technicianTrainingScene">  The scene that should be loaded.</param>
        /// <param name="sectionSelector">
        /// The selector that could be used to retrieve the current section of the application.
        /// </param>
        internal TechnicianTrainingSectionState(
            [NotNull] INavigationBarView navigationBar,
            [NotNull] ZenjectSceneLoader sceneLoader,
            [NotNull] string technicianTrainingScene,
            [NotNull] ICurrentAppSectionSelector sectionSelector)
        {
            _navigationBar = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            _loader = sceneLoader ?? throw new ArgumentNullException(nameof(sceneLoader));
            _technicianTrainingScene = technicianTrainingScene ??
                                       throw new ArgumentNullException(nameof(technicianTrainingScene));
            _sectionSelector = sectionSelector;

            // Subscribed once for the object's lifetime, so flags can be set while this state is
            // inactive. Enter therefore clears them.
            navigationBar.HomeSelected += HandleHomeSelected;
            navigationBar.ProductsSelected += HandleProductsSelected;
            navigationBar.WorkflowsSelected += HandleWorkflowsSelected; 
            navigationBar.SitePlannerSelected += HandleSiteplannerSelected;
            navigationBar.TechnicianTrainingSelected += HandleTechnicianTrainingSelected;
        }

        /// <inheritdoc />
        public bool Completed =>
            ProductsSelected || WorkflowsSelected || HomeSelected || SiteplannerSelected;
            

        /// <inheritdoc />
        public async void Enter()
        {
            _navigationBar.HighlightTechnicianTraining();
            // Cleared on entry so a selection made before or during the last visit cannot end this
            // one at once.
            HomeSelected = ProductsSelected = WorkflowsSelected = SiteplannerSelected = false;

            // Enter returns to the machine before the scene has finished loading.
            await _loader.LoadSceneAsync(_technicianTrainingScene,
                LoadSceneMode.Additive, null, LoadSceneRelationship.Child);
        }

        /// <inheritdoc />
        public async void Exit()
        {
            // Exit returns at once. The scene stays loaded for a quarter second so closing
            // animations can play, then it is unloaded by name.
            await Awaiters.Seconds(0.25f); //Give a little time for animations to finish
            await SceneManager.UnloadSceneAsync(_technicianTrainingScene);
        }

        /// <inheritdoc />
        public void Update(float deltaTime)
        {
        }

        private void HandleHomeSelected()
        {
            HomeSelected = true;
        }

        private void HandleProductsSelected()
        {
            ProductsSelected = true;
        }

        private void HandleWorkflowsSelected()
        {
            WorkflowsSelected = true;
        }

        private void HandleSiteplannerSelected()
        {
            SiteplannerSelected = true;
        }
        
        /// <summary>
        /// Recorded but not part of Completed.
        /// </summary>
        private void HandleTechnicianTrainingSelected()
        {
            TechnicianTrainingSelected = true;
        }
    }
}
