/*
 * Shows a simulation named by a string or an AR simulation, toggles the AR switch, and hides the
 * simulation.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using Color = UnityEngine.Color;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowSimulationAssetView
    {
        #region Public Methods
        void ShowSimulation(string simulation);

        void ShowARSimulation();
        void ShowARToggle(bool show);
        void HideSimulation();

        #endregion
    }
}
