/*
 * Covers the simulation area with a background Image and a spinner child while a simulation loads.
 * Each time the object becomes active, both are shown again. The injected service's
 * SimulationLoaded event hides them. The handler is attached in OnAwake and removed in OnDestroy,
 * so the field must already be injected when OnAwake runs. An Image on this object and at least
 * one child are required.
 */
using System;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.UI.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public class WorkflowSimulationLoadingView : ViewBase, IDisposable
    {
        [Inject]
        private WorkflowSimulationService _workflowSimulationService;

        [CanBeNull]
        private IDisposable _subscription;

        public  void Dispose()
        {
            _subscription?.Dispose();
        }

        void OnEnable()
        {
            //enable background and loading spinner
            GetComponent<Image>().enabled = true;
            // The spinner is taken as child index 0; GetChild throws if the object has no
            // children.
            transform.GetChild(0).gameObject.SetActive(true);
        }
        protected override void OnAwake()
        {
            _workflowSimulationService.SimulationLoaded += HandleSimulationLoaded;
        }
        /// <summary>
        /// Only hides the cover. The next OnEnable shows it again, ready for the following load.
        /// </summary>
        private void HandleSimulationLoaded()
        {
            //disable background and loading spinner
            GetComponent<Image>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(false);
      
        }
        protected override void OnDestroy()
        {
            _workflowSimulationService.SimulationLoaded -= HandleSimulationLoaded;
        }
    }
}
