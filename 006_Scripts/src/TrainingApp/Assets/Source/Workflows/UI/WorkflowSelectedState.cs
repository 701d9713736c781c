using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Machine state that displays the workflow phases when the selected workflow is installed.
    /// </summary>
    internal sealed class WorkflowSelectedState : MachineStateBase
    {
        [NotNull]
        private readonly SecondaryNavigationPresenter _navigation;

        [NotNull]
        private readonly IEntitySelector<InstallableWorkflow> _workflowSelector;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSelectedState"/> class.
        /// </summary>
        /// <param name="configurationSelectionState">The previous (entry) state.</param>
        /// <param name="selection">The selection of the workflow phases.</param>
        /// <param name="selected">The selected workflow phase.</param>
        /// <param name="navigation">The secondary navigation presenter.</param>
        /// <param name="workflowSelector">The workflow selector.</param>
        internal WorkflowSelectedState(
            [NotNull] WorkflowConfigurationSelectionState configurationSelectionState,
            [NotNull] PhaseSelectionState selection,
            [NotNull] PhaseSelectedState selected,
            [NotNull] SecondaryNavigationPresenter navigation,
            [NotNull] IEntitySelector<InstallableWorkflow> workflowSelector)
        {
            if (selection == null)
            {
                throw new ArgumentNullException(nameof(selection));
            }

            // Navigation is shown by OnEnter and on every transition into configuration or phase
            // selection. It is hidden only while a phase is selected and on exit.
            if (configurationSelectionState == null)
            {
                throw new ArgumentNullException(nameof(configurationSelectionState));
            }

            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _workflowSelector = workflowSelector;

            // transition to the workflow configuration selection when this state is entered
            AddTransition(DefaultState.Enter, configurationSelectionState)
                .OnTransition((s, t) => _navigation.Show());

            // transition to the default exit state when the workflow configuration selection state is navigated back
            AddTransition(configurationSelectionState, DefaultState.Exit)
                .When(s => s.NavigateBack);

            // transition to the workflow phases selection state when its state is entered
            AddTransition(configurationSelectionState, selection)
                .OnTransition((s, t) => _navigation.Show());

            // transition to the default exit state when the selection state is navigated back
            AddTransition(selection, DefaultState.Exit).When(s => s.NavigateBack);

            // transition to the workflow step instructions state when its state is entered
            AddTransition(selection, selected)
                .OnTransition((s, t) => _navigation.Hide());

            // back to the selection state
            AddTransition(selected, selection)
                .OnTransition((s, t) => _navigation.Show());
        }

        /// <inheritdoc />
        protected override void OnEnter() => _navigation.Show();

        /// <inheritdoc />
        protected override void OnExit()
        {
            _navigation.Hide();
            // Clearing the selected workflow on exit means the next entry into this state starts
            // without a selection.
            _workflowSelector.Select(null);
        }
    }
}
