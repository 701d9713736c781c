/*
 * Fills the secondary navigation with one item per training from the repository. Rebuild clears
 * the list and subscribes to the repository stream on the main thread. Each training adds an item
 * that selects it through the selector. The item whose training equals the current one is
 * highlighted.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Equipment
{
    public sealed class SecondaryTrainingNavigation : IDisposable
    {
        #region Constructors

        public SecondaryTrainingNavigation(
            [NotNull] ISecondaryNavigationService secondaryNavigation,
            [NotNull] IRepository<Training> trainings,
            [NotNull] IEntitySelector<Training> trainingSelector,
            [NotNull] ICurrentEntityProvider<Training> training)
        {
            _secondaryNavigation = secondaryNavigation ?? throw new ArgumentNullException(nameof(secondaryNavigation));
            _trainings = trainings ?? throw new ArgumentNullException(nameof(trainings));
            _trainingSelector = trainingSelector ?? throw new ArgumentNullException(nameof(trainingSelector));
            _training = training ?? throw new ArgumentNullException(nameof(training));
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            _subscription?.Dispose();
            // Nulling the field makes a repeated Dispose do nothing.
            _subscription = null;
        }

        internal void Rebuild()
        {
            // Cancelling the previous load first stops trainings still arriving from it from being
            // added to the cleared list.
            _subscription?.Dispose();

            _secondaryNavigation.Clear();
            _subscription = _trainings
                .GetAll()
                .ObserveOnMainThread()
                .Subscribe(AddTraining);
        }

        private void AddTraining([NotNull] Training training)
        {
            var item = _secondaryNavigation.AddItem(training.Title, () => _trainingSelector.Select(training));

            // Training.Equals decides the highlight, so an equal but distinct instance counts as
            // current.
            if (training.Equals(_training.Current)) item.Select();
        }

        #endregion

        #region Fields

        [NotNull]
        private readonly ICurrentEntityProvider<Training> _training;

        [NotNull]
        private readonly ISecondaryNavigationService _secondaryNavigation;

        [NotNull]
        private readonly IEntitySelector<Training> _trainingSelector;

        [NotNull]
        private readonly IRepository<Training> _trainings;

        private IDisposable _subscription;

        #endregion
    }
}
