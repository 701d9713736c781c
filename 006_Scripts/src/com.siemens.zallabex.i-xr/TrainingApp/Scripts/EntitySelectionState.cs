using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a generic state for entity selection and navigation.
    /// </summary>
    /// <typeparam name="T">The type of entity to be handled.</typeparam>
    public class EntitySelectionState<T> : IState where T : class
    {
        /// <summary>
        ///     The provider responsible for storing the current entity.
        /// </summary>
        [NotNull] private readonly ICurrentEntityProvider<T> _entityProvider;

        /// <summary>
        ///     The service responsible for entity selection.
        /// </summary>
        [NotNull] private readonly IEntitySelector<T> _entitySelector;

        /// <summary>
        ///     The view which will be controlled.
        /// </summary>
        [NotNull] private readonly IEntitySelectionView<T> _view;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EntitySelectionState{T}" /> class.
        /// </summary>
        /// <param name="view">The view to be controlled.</param>
        /// <param name="entityProvider">The provider responsible for storing the current entity.</param>
        /// <param name="entitySelector">The service responsible for entity selection.</param>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        public EntitySelectionState(
            [NotNull] IEntitySelectionView<T> view,
            [NotNull] ICurrentEntityProvider<T> entityProvider,
            [NotNull] IEntitySelector<T> entitySelector)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _entityProvider = entityProvider ?? throw new ArgumentNullException(nameof(entityProvider));
            _entitySelector = entitySelector ?? throw new ArgumentNullException(nameof(entitySelector));
        }

        /// <inheritdoc />
        public bool Completed => !(_entityProvider.Current is null);

        /// <inheritdoc />
        public void Enter()
        {
            // The view is cleared first so no items from the previous entity remain visible.
            _view.Clear();
            // Selecting the default value clears the current entity, so Completed stays false
            // until a new entity is chosen.
            _entitySelector.Select(default(T));
            // Showing comes last, after the view and the selection have been reset.
            _view.Show();
        }

        /// <inheritdoc />
        public void Exit()
        {
            // Exit only hides the view. The selected entity and the view's items are kept.
            _view.Hide();
        }

        /// <inheritdoc />
        public void Update(float deltaTime)
        {
        }
    }
}
