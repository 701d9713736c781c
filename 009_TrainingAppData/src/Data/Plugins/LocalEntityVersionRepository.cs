/*
 * Lists an entity's installed versions as domain version objects: the entity is resolved to its
 * data entries, the version entries stored for each are loaded, and the factory turns each one
 * into a version object with the entity as its parent.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The installed versions of a locally stored entity.
    /// </summary>
    public sealed class LocalEntityVersionRepository<TData, TVersionData, TEntity, TVersion> : ISubRepository<TEntity, TVersion>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
        where TEntity : class, IContentEntity
        where TVersion : EntityVersionBase<TEntity>
    {
        [NotNull] private readonly ISubRepository<TData, TVersionData> _versionRepository;
        [NotNull] private readonly IContentEntityDataResolver<TEntity, TData> _resolver;
        [NotNull] private readonly IEntityVersionFactory<TEntity, TVersionData, TVersion> _versionFactory;

        public LocalEntityVersionRepository(
            [NotNull] ISubRepository<TData, TVersionData> versionRepository,
            [NotNull] IContentEntityDataResolver<TEntity, TData> resolver,
            [NotNull] IEntityVersionFactory<TEntity, TVersionData, TVersion> versionFactory)
        {
            _versionRepository = versionRepository ?? throw new ArgumentNullException(nameof(versionRepository));
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _versionFactory = versionFactory ?? throw new ArgumentNullException(nameof(versionFactory));
        }

        /// <summary>
        /// Versions of all resolved data entries are merged into one sequence, with no ordering
        /// promised across entries.
        /// </summary>
        public IObservable<TVersion> GetAll(TEntity parent) =>
            _resolver.ResolveData(parent)
                     .SelectMany(_versionRepository.GetAll)
                     .Select(version => _versionFactory.Create(parent, version));
    }
}
