using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Repesents the view for the dashboard screen which contains all selectable products and the settings on the right
    ///     hand side.
    /// </summary>
    internal sealed class DashboardView : ViewBase
    {
        /// <summary>
        ///     The button which triggers loading of the product selection.
        /// </summary>
        [SerializeField, Tooltip("Button that triggers loading of product selection."),
         Required]
        private Button _productSelectionButton;

        /// <summary>
        ///     The button which triggers loading of the workflow selection.
        /// </summary>
        [SerializeField, Tooltip("Button that triggers loading of workflow selection."),
         Required]
        private Button _workflowSelectionButton;

        /// <summary>
        ///     The button which triggers loading of the site planner selection.
        /// </summary>
        [SerializeField, Tooltip("Button that triggers loading of site planner selection."),
         Required]
        private Button _sitePlannerSelectionButton;

        /// <summary>
        ///     The button which triggers loading of the technician training selection.
        /// </summary>
        [SerializeField, Tooltip("Button that triggers loading of technician training selection."),
         Required]
        private Button _technicianTrainingSelectionButton;

        /// <summary>
        ///     The <see cref="GameObject" /> representing the tile used by the site planner.
        /// </summary>
        [SerializeField,
         Tooltip("GamebObject that is used to set the visibility of site planner."), Required]
        private GameObject _sitePlannerTile;

        /// <summary>
        ///     The <see cref="GameObject" /> representing the tile used by technician training.
        /// </summary>
        [SerializeField,
         Tooltip("GamebObject that is used to set the visibility of technician training."), Required]
        private GameObject _technicianTrainingTile;

        /// <summary>
        ///     Raised when the products are selected.
        /// </summary>
        internal event Action ProductsSelected;

        /// <summary>
        ///     Raised when the workflows are selected.
        /// </summary>
        internal event Action WorkflowsSelected;

        /// <summary>
        ///     Raised when the site planner is selected.
        /// </summary>
        internal event Action SitePlannerSelected;

        /// <summary>
        ///     Raised when the technician training is selected.
        /// </summary>
        internal event Action TechnicianTrainingSelected;
        
        /// <summary>
        ///     Called when the behaviour becomes enabled and active.
        /// </summary>
        protected override void OnAwake()
        {
            // Each button is wired to exactly one event. The handlers only forward the click, so
            // the subscribers decide what gets loaded. The wiring happens in OnAwake, so clicks
            // before that raise nothing.
            _productSelectionButton.onClick.AddListener(this.HandleProductsSelection);
            _workflowSelectionButton.onClick.AddListener(this.HandleWorkflowsSelection);
            _sitePlannerSelectionButton.onClick.AddListener(this.HandleSitePlannerSelection);
            _technicianTrainingSelectionButton.onClick.AddListener(this.HandleTechnicianTrainingSelection);
        }

        /// <summary>
        /// Turns the whole technician training tile on or off through its GameObject.
        /// </summary>
        public void SetTechnicianTrainingVisibility(bool isActive)
        {
            _technicianTrainingTile.SetActive(isActive);
        }

        /// <summary>
        ///     Handles the workflow selection of the button click.
        /// </summary>
        private void HandleWorkflowsSelection()
        {
            // With no subscriber the click is ignored. The same holds for the other three handlers
            // below.
            this.WorkflowsSelected?.Invoke();
        }

        /// <summary>
        ///     Handles the products selection of the button click.
        /// </summary>
        private void HandleProductsSelection()
        {
            // Raises ProductsSelected for the product selection button.
            this.ProductsSelected?.Invoke();
        }

        /// <summary>
        ///     Handles the site planner selection of the button click.
        /// </summary>
        private void HandleSitePlannerSelection()
        {
            // Raises SitePlannerSelected for the site planner button.
            this.SitePlannerSelected?.Invoke();
        }

        /// <summary>
        ///     Handles the technician training selection of the button click.
        /// </summary>
        private void HandleTechnicianTrainingSelection()
        {
            // Raises TechnicianTrainingSelected for the technician training button.
            this.TechnicianTrainingSelected?.Invoke();
        }
    }
}
