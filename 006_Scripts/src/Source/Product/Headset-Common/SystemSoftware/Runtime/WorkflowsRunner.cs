namespace Zallabex.TrainingApp
{
    using Domain.Workflows;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UI.Workflows;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Runs the Workflows scene: the workflow selection, then the selected workflow (its configuration, phases and
    /// step player) until it is left, back to the selection. Leaving the scene exits the states (a running phase
    /// is deselected: its time is stored and its simulation unloaded).
    /// </summary>
    internal sealed class WorkflowsRunner
        : MonoBehaviour
    {
        private readonly StateMachine _machine = new StateMachine();
        private bool _destroying;

        [Inject]
        private void Construct(
            [NotNull] EntitySelectionState<InstallableWorkflow> selection,
            [NotNull] WorkflowSelectedState selected)
        {
            _machine.AddTransition(DefaultState.Enter, selection);
            _machine.AddTransition(selection, selected);
            _machine.AddTransition(selected, selection);
            _machine.AddTransition(DefaultState.Any, DefaultState.Exit).When(_ => _destroying);
        }

        private void Update()
        {
            _machine.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            _destroying = true;
            _machine.Update(0f);
        }
    }
}
