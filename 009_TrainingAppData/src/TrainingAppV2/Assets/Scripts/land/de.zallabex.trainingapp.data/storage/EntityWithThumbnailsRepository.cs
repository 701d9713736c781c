/*
 * Pairs an entity repository with a thumbnail repository. GetAll is forwarded to the entity
 * repository, and GetThumbnail asks the thumbnail repository for one entity's textures.
 * ProductFactory takes a product's thumbnail observable from here.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class EntityWithThumbnailsRepository<T> : IRepository<T>
    {
        [NotNull] private readonly IRepository<T> _entityRepository;
        [NotNull] private readonly ThumbnailRepository<T> _thumbnailRepository;

        public EntityWithThumbnailsRepository(
            [NotNull] IRepository<T> entityRepository, [NotNull] ThumbnailRepository<T> thumbnailRepository)
        {
            // Both repositories are required; a null argument throws ArgumentNullException at
            // construction.
            _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
            _thumbnailRepository = thumbnailRepository ?? throw new ArgumentNullException(nameof(thumbnailRepository));
        }
        
        #region IRepository[T]

        public IObservable<T> GetAll() => _entityRepository.GetAll();

        #endregion

        #region Thumbnail Repository

        [NotNull]
        public IObservable<Texture2D> GetThumbnail([NotNull] T entity) => _thumbnailRepository.GetAll(entity);

        #endregion
    }
}
