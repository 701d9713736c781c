using System;
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A repository of installable entities built from entity/version pairs.
    /// </summary>
    /// <typeparam name="TEntity">
    /// The content entity type.
    /// </typeparam>
    /// <typeparam name="TVersion">
    /// The content version type.
    /// </typeparam>
    /// <typeparam name="TInstallableEntity">
    /// The installable entity type.
    /// </typeparam>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class RepositoryEntityService<TEntity, TVersion, TInstallableEntity> : IRepository<TInstallableEntity>, ILocalRepository<TInstallableEntity>
        where TEntity : class, IContentEntity
        where TVersion : EntityVersionBase<TEntity>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RepositoryEntityService{TEntity,TVersion,TInstallableEntity}" /> class.
        /// </summary>
        /// <param name="location"> The location. </param>
        /// <param name="entities">
        ///     The entities.
        /// </param>
        /// <param name="versions">
        ///     The versions.
        /// </param>
        /// <param name="factory">
        ///     The factory.
        /// </param>
        public RepositoryEntityService(SourceLocationType location, [NotNull] IRepository<TEntity> entities, [NotNull] ISubRepository<TEntity, TVersion> versions, [NotNull] IInstallableEntityFactory<TEntity, TVersion, TInstallableEntity> factory)
        {
            // Location is checked before the null checks, so a bad location is reported first.
            if (!IsValidLocation(location))
            {
                throw new ArgumentOutOfRangeException(nameof(location), location, "A single location type must be specified.");
            }

            _versions = versions ?? throw new ArgumentNullException(nameof(versions));
            _factory = factory;

            // Every created item carries this one location.
            _location = location;
            _entities = entities ?? throw new ArgumentNullException(nameof(entities));
        }

        /// <inheritdoc />
        public IObservable<TInstallableEntity> GetAll()
        {
            // Yields one item per version of each entity, so several versions give several items
            // and none gives none.
            return _entities.GetAll().SelectMany(LoadVersions);
        }

        /// <inheritdoc />
        public IObservable<TInstallableEntity> GetAllFromLocal()
        {
            // This reads the same entity repository as GetAll and gives the same results. Location
            // only reaches the factory.
            return _entities.GetAll().SelectMany(LoadVersions);
        }

        private static bool IsValidLocation(SourceLocationType location)
        {
            // Only exactly Local or Remote passes. Any other value, combined ones included, is
            // rejected.
            return location == SourceLocationType.Local || location == SourceLocationType.Remote;
        }

        private IObservable<TInstallableEntity> LoadVersions([NotNull] TEntity product)
        {
            // CatchIgnore makes a failure loading one entity's versions drop only that entity
            // instead of ending the whole sequence.
            return _versions.GetAll(product).CatchIgnore().Select(version => CreateProductInfo(product, version));
        }

        [NotNull]
        private TInstallableEntity CreateProductInfo([NotNull] TEntity entity, [NotNull] TVersion version)
        {
            return _factory.Create(entity, version, _location);
        }

        private readonly SourceLocationType _location;

        [NotNull]
        private readonly IRepository<TEntity> _entities;

        [NotNull]
        private readonly IInstallableEntityFactory<TEntity, TVersion, TInstallableEntity> _factory;

        [NotNull]
        private readonly ISubRepository<TEntity, TVersion> _versions;
    }
}
