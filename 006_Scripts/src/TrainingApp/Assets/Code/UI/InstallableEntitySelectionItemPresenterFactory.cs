/*
 * Holds the services that every item presenter of one entity type needs, so a list can create a
 * presenter per item by supplying only the entity and its view. The constructor rejects null
 * services. Create checks its two arguments and passes them to the presenter constructor together
 * with the stored service instances. As a result, all presenters made by one factory share those
 * services.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Generic over the same entity type as the presenters it makes, so repository, removal service
    /// and selector all match that type.
    /// </summary>
    internal sealed class InstallableEntitySelectionItemPresenterFactory<T> where T : class, IInstallableEntity
    {
        /// <summary>The selector.</summary>
        [NotNull]
        private readonly IEntitySelector<T> _entitySelector;

        /// <summary>The entity service.</summary>
        [NotNull]
        private readonly ILocalRepository<T> _localEntityService;

        /// <summary>The removal service.</summary>
        [NotNull]
        private readonly IContentRemovalService<T> _removalService;

        /// <summary>The installation service.</summary>
        [NotNull]
        private readonly IEntityInstallationService _installationService;

        /// <summary>The cache content handler.</summary>
        [NotNull]
        private readonly ICacheContentHandler _cacheContentHandler;

        /// <summary>The site type.</summary>
        [NotNull]
        private readonly ISiteType _siteType;
        /// <summary>
        /// Passed through unchanged; each created presenter subscribes to its language-change event
        /// and unsubscribes in its own Dispose.
        /// </summary>
        private readonly Translations _translations;

        /// <summary>Initializes a new instance of the <see cref="InstallableEntitySelectionItemPresenterFactory{T}" /> class.</summary>
        /// <param name="entitySelector">The application selector.</param>
        /// <param name="installationService">The installation service.</param>
        /// <param name="removalService">The removal service.</param>
        /// <param name="cacheContentHandler">The cache service.</param>
        /// <param name="siteType">The site type.</param>
        /// <param name="localEntityService">The entity service.</param>
        /// <exception cref="ArgumentNullException">
        ///     If any argument is null.
        /// </exception>
        public InstallableEntitySelectionItemPresenterFactory(
                                                    [NotNull] IEntitySelector<T> entitySelector,
                                                    [NotNull] IEntityInstallationService installationService,
                                                    [NotNull] IContentRemovalService<T> removalService,
                                                    [NotNull] ILocalRepository<T> localEntityService,
            [NotNull] Translations translations, 
            [NotNull] ICacheContentHandler cacheContentHandler, 
            [NotNull] ISiteType siteType)
        {
            // Checks run in field order rather than parameter order, so when several arguments are
            // null the exception names the first one checked here.
            _removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
            _entitySelector = entitySelector ?? throw new ArgumentNullException(nameof(entitySelector));
            _installationService = installationService ?? throw new ArgumentNullException(nameof(installationService));
            _localEntityService = localEntityService ?? throw new ArgumentNullException(nameof(localEntityService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _cacheContentHandler = cacheContentHandler ?? throw new ArgumentNullException(nameof(cacheContentHandler));
            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
        }

        /// <summary>Creates an <see cref="InstallableEntitySelectionItemPresenter{T}" /> presenting the specified entity.</summary>
        /// <param name="entity">The entity.</param>
        /// <param name="view">The view.</param>
        /// <returns>
        ///     The presenter.
        /// </returns>
        /// <exception cref="ArgumentNullException">If any argument is null.</exception>
        [NotNull]
        internal InstallableEntitySelectionItemPresenter<T> Create(
            [NotNull] T entity,
            [NotNull] IInstallableEntitySelectionItemView view)
        {
            // A null entity or view is rejected here with the argument's name, so a presenter is
            // constructed only with both present.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            // Argument order follows the presenter constructor, which takes translations before
            // the cache handler and site type. The returned presenter has already wired itself to
            // the view's events and to translations; the item view keeps it and disposes it in its
            // own Dispose.
            return new InstallableEntitySelectionItemPresenter<T>(
                                                    entity,
                                                    view,
                                                    _entitySelector,
                                                    _installationService,
                                                    _removalService,
                                                    _localEntityService,
                                                    _translations,
                                                    _cacheContentHandler,
                                                    _siteType);
        }
    }
}
