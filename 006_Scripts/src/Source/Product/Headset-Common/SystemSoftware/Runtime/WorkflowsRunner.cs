namespace Zallabex.TrainingApp
{
    using Domain.Workflows;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UI.Workflows;
    using Zenject;

    /// <summary>
    /// Runs the Workflows scene: the workflow selection, then the selected workflow (its configuration, phases and
    /// step player) until it is left, back to the selection.
    /// </summary>
    internal sealed class WorkflowsRunner
        : StateMachineRunnerBase
    {
        [Inject]
        private void Construct(
            [NotNull] EntitySelectionState<InstallableWorkflow> selection,
            [NotNull] WorkflowSelectedState selected)
        {
            AddTransition(DefaultState.Enter, selection);
            AddTransition(selection, selected);
            AddTransition(selected, selection);
        }
    }
}
