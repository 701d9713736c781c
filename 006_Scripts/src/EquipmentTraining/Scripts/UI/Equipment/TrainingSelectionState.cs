using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The main menu's training selection state, which asks for a training selection when entered.
    /// </summary>
    public sealed class TrainingSelectionState : IState
    {
        /// <summary>
        /// Initializes a new training selection state.
        /// </summary>
        /// <param name="view">The training selection view to use.</param>
        /// <param name="trainingProvider">The training provider to use.</param>
        /// <param name="trainingSelector">The training selector to use.</param>
        /// <param name="backNavigation">The back navigation notificaion service to use.</param>
        public TrainingSelectionState
        (
            [NotNull] IEntitySelectionView<Training>        view,
            [NotNull] ICurrentEntityProvider<Training>      trainingProvider,
            [NotNull] IEntitySelector<Training>             trainingSelector,
            [NotNull] IBackNavigationNotificationService    backNavigation
        )
        {
            // The back navigation service is only subscribed to, not stored.
            if (backNavigation == null) throw new ArgumentNullException(nameof(backNavigation));

            _view             = view             ?? throw new ArgumentNullException(nameof(view));
            _trainingProvider = trainingProvider ?? throw new ArgumentNullException(nameof(trainingProvider));
            _trainingSelector = trainingSelector ?? throw new ArgumentNullException(nameof(trainingSelector));

            backNavigation.NavigatingBack += HandleBackNavigation;
        }

        /// <summary>
        /// True if a training has been selected, false otherwise.
        /// </summary>
        public bool Completed => _trainingProvider.Current != null;
        
        /// <summary>
        /// True if the user is navigating back, false otherwise.
        /// </summary>
        internal bool NavigateBack { get; private set; }

        /// <inheritdoc cref="IState.Enter" />
        public void Enter()
        {
            NavigateBack = false;
            
            // The current selection is cleared so the state does not complete at once with the
            // previously chosen training.
            _trainingSelector.Select(null);
            _view.FadeIn();
        }

        /// <inheritdoc cref="IState.Exit" />
        public void Exit()
        {
            _view.FadeOut();
        }

        /// <inheritdoc cref="IState.Update" />
        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Called when the user is navigating back.
        /// </summary>
        private void HandleBackNavigation()
        {
            // The handler stays subscribed whether or not this state is active, so a back press at
            // any time sets this. Enter clears it again.
            NavigateBack = true;
        }

        [NotNull] private readonly IEntitySelector<Training>        _trainingSelector;
        [NotNull] private readonly ICurrentEntityProvider<Training> _trainingProvider;
        [NotNull] private readonly IEntitySelectionView<Training>   _view;
    }
}
