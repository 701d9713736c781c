/*
 * Controls the product-selected state: it shows the secondary navigation on entry, hides it on
 * exit, and switches between the training selection and selected sub-states. Entering starts at
 * training selection. Selection exits only when its NavigateBack flag is set; otherwise it moves
 * to the selected state, which can return to selection.
 */
using FrankenBit.Utilities;
using Zallabex.TrainingApp;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Equipment
{
    internal sealed class ProductSelectedState : MachineStateBase
    {
        internal ProductSelectedState(
            [NotNull] TrainingSelectionState selection,
            [NotNull] TrainingSelectedState selected,
            [NotNull] SecondaryNavigationPresenter navigation)
        {
            _navigation = navigation ?? throw new System.ArgumentNullException(nameof(navigation));

            if (selection == null) throw new System.ArgumentNullException(nameof(selection));

            AddTransition<IState, TrainingSelectionState>(DefaultState.Enter, selection);
            AddTransition<TrainingSelectionState, IState>(selection, DefaultState.Exit)
                .When(s => s.NavigateBack);
            AddTransition<TrainingSelectionState, TrainingSelectedState>(selection, selected);
            AddTransition<TrainingSelectedState, TrainingSelectionState>(selected, selection);
        }

        protected override void OnEnter() => _navigation.Show();

        protected override void OnExit() => _navigation.Hide();

        [NotNull]
        private readonly SecondaryNavigationPresenter _navigation;
    }
}
