/*
 * Shows a workflow simulation asset in a view and switches it between AR and non-AR display. The
 * asset's camera tag decides the path. The tag "SIMULATION" also offers an AR toggle and follows
 * the AR service's mode, while any other tag is shown as a plain simulation. The current tag is
 * kept so that later AR mode changes redraw only the AR-capable simulation.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Workflows;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The workflow simulation asset presenter
    /// </summary>
    internal sealed class WorkflowSimulationAssetPresenter : IDisposable
    {
        [NotNull]
        private readonly IWorkflowSimulationAssetView _view;

      

        [CanBeNull]
        private System.IDisposable _subscription;

        [NotNull]
        private readonly IARSimulationService _arService;

        private string _currentSimulation;

        internal WorkflowSimulationAssetPresenter(
         [NotNull]IWorkflowSimulationAssetView view, 
         [NotNull] IARSimulationService arService)
        {

            // Starts empty so the AR change handler has a string to compare and ignores mode
            // changes before anything is displayed.
            _currentSimulation=string.Empty;

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _arService = arService ?? throw new ArgumentNullException(nameof(arService));
            // Detached again in Dispose, so the service stops calling a disposed presenter.
            _arService.ARModeChanged += HandleARChanged;

        }

      

        /// <inheritdoc />
        public void Dispose()
        {
            _arService.ARModeChanged -= HandleARChanged;
            _subscription?.Dispose();
            _subscription = null;

        }

        public void OnDisable()
        {
            //Disable the AR Gameobjects if any
            _view.ShowARToggle(false);
            _arService.HideAR();
        }

        /// <summary>
        /// Displays the specified simulation asset.
        /// </summary>
        /// <param name="simulationAsset">The simulation asset configuration.
        /// The SIMULATION camera tag marks a simulation that can also be shown in AR.
        /// </param>
        /// <preliminary/>
        internal void Display([CanBeNull] WorkflowSimulationAsset simulationAsset)
        {
            if (simulationAsset != null)
            {
                _currentSimulation = simulationAsset.CameraTag;

                if (_currentSimulation.Equals("SIMULATION", StringComparison.InvariantCultureIgnoreCase))
                {
                    _view.ShowARToggle(true);

                    // When AR mode is already on, the AR scene is shown and enabled before the
                    // view switches to the AR simulation.
                    if (_arService.CurrentARMode)
                    {
                        _arService.ShowAR();
                        _arService.EnableAR();
                        _view.ShowARSimulation();
                    }
                    else
                    {
                        //Non-AR
                        _view.ShowSimulation(_currentSimulation);
                    }

                    
                }
                else
                {
                    _view.ShowARToggle(false);
                    _view.ShowSimulation(simulationAsset.CameraTag);
                }   

               
            }
            // A null asset hides the toggle and the simulation and resets the tag, so later AR
            // mode changes are ignored.
            if (simulationAsset == null)
            {
                _view.ShowARToggle(false);
                _view.HideSimulation();
                _currentSimulation=string.Empty;
            }
        }

        private void HandleARChanged(bool arEnabled)
        {

            // Only the AR-capable tag reacts to mode changes; with a tag such as "OTHER" the view
            // is left untouched.
            if (!_currentSimulation.Equals("SIMULATION", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            //Hide the active Sim
            _view.HideSimulation();
            // The active simulation is hidden first, then the AR or non-AR version is shown
            // according to the new mode.
            if (arEnabled)
            {
                _view.ShowARSimulation();
            }
            else
            {
                _view.ShowSimulation(_currentSimulation);
            }
        }
    }
}
