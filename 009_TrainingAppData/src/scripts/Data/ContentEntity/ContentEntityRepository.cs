/*
 * Turns content data records from a thumbnail-aware repository into domain entities, and finds the
 * record behind an entity. Each record is converted by the factory, which also receives the
 * repository. Resolving an entity re-reads all records and selects the one whose key matches,
 * ignoring case.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ContentEntityRepository<TData, TEntity> : IDisposable, IContentEntityDataResolver<TEntity, TData>, IRepository<TEntity>
    where TData : IContentData
    where TEntity : IContentEntity
    {
        [NotNull] private readonly IContentEntityFactory<TData, TEntity> _factory;
        [NotNull] private readonly EntityWithThumbnailsRepository<TData> _repository;
        [NotNull] private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        public ContentEntityRepository([NotNull] EntityWithThumbnailsRepository<TData> repository,
                                       [NotNull] IContentEntityFactory<TData, TEntity> factory)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
        }

        public IObservable<TEntity> GetAll()
        {
            return _repository.GetAll().Select(CreateEntity);
        }

        public IObservable<TData> ResolveData(TEntity entity)
        {
            // The key match ignores case. Single makes the sequence fail when no record matches or
            // when several do, such as "Pump" and "pump".
            return _repository.GetAll().Single(data => string.Equals(data.Key, entity.Key, StringComparison.OrdinalIgnoreCase));
        }

        [NotNull]
        private TEntity CreateEntity([NotNull] TData data)
        {
            // The repository is passed to the factory along with each record.
            return _factory.Create(data, _repository);
        }
    }
}
