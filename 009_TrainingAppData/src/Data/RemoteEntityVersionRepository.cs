/*
 * Turns the version data of a content entity into domain version objects. It casts the entity's
 * cached content data to TData and asks the wrapped sub-repository for that content's versions.
 * Each result is paired with the content, and GetAll then passes each version with the entity to
 * the factory. Cached content data that is not a TData makes the cast throw.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class RemoteEntityVersionRepository<TData, TVersionData, TEntity, TVersion> :
        ISubRepository<TEntity, TVersion>,
        IEntityVersionResolver<TEntity, ContentWithVersion<TData, TVersionData>>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
        where TEntity : class, IContentEntity
        where TVersion : EntityVersionBase<TEntity>
    {
        [NotNull]
        private readonly ISubRepository<TData, TVersionData> _versionRepository;

        [NotNull]
        private readonly IContentEntityDataResolver<TEntity, TData> _resolver;

        [NotNull]
        private readonly IEntityVersionFactory<TEntity, TVersionData, TVersion> _versionFactory;

        public RemoteEntityVersionRepository(
            [NotNull] ISubRepository<TData, TVersionData> versionRepository,
            [NotNull] IContentEntityDataResolver<TEntity, TData> resolver,
            [NotNull] IEntityVersionFactory<TEntity, TVersionData, TVersion> versionFactory)
        {
            _versionRepository = versionRepository ?? throw new ArgumentNullException(nameof(versionRepository));
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _versionFactory = versionFactory ?? throw new ArgumentNullException(nameof(versionFactory));
        }

        public IObservable<TVersion> GetAll(TEntity product)
        {
            // Emits one version per version-data item, in the order the sub-repository produces
            // them.
            return ResolveVersionData(product)
                .Select((data) => BuildVersion(product, data.Version));
        }

        public IObservable<ContentWithVersion<TData, TVersionData>> ResolveVersionData(TEntity product)
        {
            // The entity's cached content data is read once for the query and again inside Select
            // for each item, so each pair holds whatever the entity caches when that item arrives.
            return _versionRepository.GetAll((TData) product.CachedContentData)
                .Select((data) => new ContentWithVersion<TData, TVersionData>((TData) product.CachedContentData, data));
        }

        [NotNull]
        private TVersion BuildVersion([NotNull] TEntity entity, [NotNull] TVersionData version)
        {
            return _versionFactory.Create(entity, version);
        }
    }
}
