using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{

    /// <summary>
    /// The workflow simulation asset presenter factory.
    /// </summary>
    public sealed class WorkflowSimulationAssetPresenterFactory 
    {
        
        /// <summary>
        /// Creates a workflow simulation asset presenter.
        /// </summary>
        /// <param name="view">The workflow simulation asset view.</param>
        /// <param name="arService">The AR simulation service.</param>
        /// <returns>The presenter.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="view"/> is <see langword="null" />.</exception>
        /// <preliminary/>
        [NotNull]
        internal WorkflowSimulationAssetPresenter Create(
            [NotNull] IWorkflowSimulationAssetView view,
            [NotNull] IARSimulationService arService)
        {
            // Each call creates a presenter that subscribes to ARModeChanged, and only its Dispose
            // unsubscribes it. A null argument throws ArgumentNullException from the constructor.
            return new WorkflowSimulationAssetPresenter(view, arService);
        }
    }
}
