using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a presenter for the generic <see cref="IEntitySelectionView{T}" />.
    /// </summary>
    /// <typeparam name="TInstallableEntity">The installable entity type.</typeparam>
    /// <typeparam name="TContentEntity">The content entity type.</typeparam>
    internal sealed class ContentEntitySelectionPresenter<TInstallableEntity, TContentEntity> :
        IDisposable
        where TInstallableEntity : class, IInstallableEntity
        where TContentEntity :
        class, IContentEntity
    {
        /// <summary>
        ///     The service to be used for navigation operations.
        /// </summary>
        [NotNull] private readonly ISecondaryNavigationService _navigation;

        /// <summary>
        ///     The service to be used for entity operations.
        /// </summary>
        [NotNull] private readonly IContentEntityService<TInstallableEntity, TContentEntity> _entityService;

        /// <summary>
        ///     The provider for the current installable entity.
        /// </summary>
        [NotNull] private readonly ICurrentEntityProvider<TInstallableEntity> _installableEntityProvider;

        /// <summary>
        ///     The view to be controlled.
        /// </summary>
        [NotNull] private readonly IEntitySelectionView<TContentEntity> _view;

        /// <summary>
        ///     The subscription responsible for the presentation of loaded entities.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ContentEntitySelectionPresenter{TInstallableEntity, TContentEntity}" />
        ///     class.
        /// </summary>
        /// <param name="view">The view to be controlled.</param>
        /// <param name="entityService">The service to be used for entity operations.</param>
        /// <param name="installableEntityProvider">The installable entity provider to be used.</param>
        /// <param name="navigation">The service to be used for navigation operations.</param>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        internal ContentEntitySelectionPresenter(
            [NotNull] IEntitySelectionView<TContentEntity> view,
            [NotNull] IContentEntityService<TInstallableEntity, TContentEntity> entityService,
            [NotNull] ICurrentEntityProvider<TInstallableEntity> installableEntityProvider,
            [NotNull] ISecondaryNavigationService navigation)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            // Nothing is loaded at construction. All work waits until the view raises Showing.
            _view.Showing += this.HandleShowing;
            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _entityService = entityService ?? throw new ArgumentNullException(nameof(entityService));
            _installableEntityProvider = installableEntityProvider;
        }

        /// <summary>
        ///     Disposes all disposables.
        /// </summary>
        public void Dispose()
        {
            // Does nothing before the first show, because no subscription exists yet.
            _subscription?.Dispose();
        }

        /// <summary>
        ///     Handles the show event.
        /// </summary>
        private void HandleShowing()
        {
            // Showing requires a current installable entity with an installed version. Otherwise
            // it throws InvalidOperationException, and the view is neither cleared nor refilled.
            var entity = _installableEntityProvider.Current;
            if (entity?.InstalledVersion is null)
            {
                throw new InvalidOperationException();
            }

            // Removes the subscription to the content entities for the previously set installable entities.
            _subscription?.Dispose();
            // Clears the current navigation stack and adds the current view.
            _navigation.Clear();
            // The callback does nothing, so this entry only labels the current entity in the
            // navigation.
            _navigation.AddItem(entity.Title, () => { });
            // Clears the previously selected entity as it could be outdated from the previously selected installableEntity.
            _view.Clear();

            // Each loaded entity is appended on the main thread as it arrives. Every show replaces
            // the previous subscription.
            _subscription = _entityService.GetEntities(entity).ObserveOnMainThread().Subscribe(_view.Add);
        }
    }
}
