/*
 * Derives the current simulation setup from the current sub-step and forwards each sub-step change
 * as a change of its setup.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// The simulation setup of the current sub-step (none without a sub-step or a setup).
    /// </summary>
    public sealed class CurrentWorkflowSubStepSimulationSetupProvider : ICurrentEntityProvider<WorkflowSubStepSimulationSetup>
    {
        [NotNull] private readonly ICurrentEntityProvider<WorkflowSubStep> _subSteps;

        public CurrentWorkflowSubStepSimulationSetupProvider([NotNull] ICurrentEntityProvider<WorkflowSubStep> subSteps)
        {
            _subSteps = subSteps ?? throw new ArgumentNullException(nameof(subSteps));
            // A null sub-step, or one without a setup, raises Changed with null, so listeners also
            // learn when the setup goes away.
            subSteps.Changed += subStep => Changed?.Invoke(subStep?.SimulationSetup);
        }

        public event Action<WorkflowSubStepSimulationSetup> Changed;

        public WorkflowSubStepSimulationSetup Current => _subSteps.Current?.SimulationSetup;
    }
}
