using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a factory for <see cref="ContentEntitySelectionItemPresenter{T}" /> instances.
    /// </summary>
    internal sealed class ContentEntitySelectionItemPresenterFactory<T> where T : class, IContentEntity
    {
        /// <summary>
        ///     The service to be used during construction.
        /// </summary>
        [NotNull] private readonly IEntitySelector<T> _entitySelector;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ContentEntitySelectionItemPresenterFactory{T}" /> class.
        /// </summary>
        /// <param name="entitySelector">The service to be used during construction.</param>
        /// <exception cref="ArgumentNullException"><paramref name="entitySelector" /> is <see langword="null" />.</exception>
        public ContentEntitySelectionItemPresenterFactory([NotNull] IEntitySelector<T> entitySelector)
        {
            // The same selector is shared by every presenter this factory creates.
            _entitySelector = entitySelector ?? throw new ArgumentNullException(nameof(entitySelector));
        }

        /// <summary>
        ///     Creates a new presenter instance.
        /// </summary>
        /// <param name="entity">The entity which is to be presented.</param>
        /// <param name="view">The view to be controlled.</param>
        /// <returns>The newly created instance.</returns>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        [NotNull]
        internal ContentEntitySelectionItemPresenter<T> Create(
            [NotNull] T entity,
            [NotNull] IContentEntitySelectionItemView view)
        {
            // The presenter constructor checks entity and view and throws ArgumentNullException
            // for either, so no check is repeated here.
            return new ContentEntitySelectionItemPresenter<T>(entity, view, _entitySelector);
        }
    }
}
