/*
 * Uninstalls an entity in two stages: for each data entry the resolver yields, the entity's
 * installed version is removed from the stored versions, and after all of those finish the wrapped
 * removal service runs. The wrapped service's results are collected so that exactly one Unit is
 * emitted when everything succeeds.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Removes an installed entity: its entry and installed version from the local lists, then its folder.
    /// Gives one <see cref="Unit"/> when done.
    /// </summary>
    public sealed class EntityRemovalService<TData, TVersionData, TEntity, TInstallableEntity> : IContentRemovalService<TInstallableEntity>
        where TData : class, IContentData
        where TVersionData : class
        where TEntity : class, IContentEntity
        where TInstallableEntity : InstallableEntityBase<TEntity>
    {
        [NotNull] private readonly IContentRemovalService<TInstallableEntity> _contentRemovalService;
        [NotNull] private readonly IContentEntityDataResolver<TEntity, TData> _resolver;
        [NotNull] private readonly EntityAndVersionStorage<TData, TVersionData> _storage;

        public EntityRemovalService(
            [NotNull] IContentRemovalService<TInstallableEntity> contentRemovalService,
            [NotNull] IContentEntityDataResolver<TEntity, TData> resolver,
            [NotNull] EntityAndVersionStorage<TData, TVersionData> storage)
        {
            _contentRemovalService = contentRemovalService ?? throw new ArgumentNullException(nameof(contentRemovalService));
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
        }

        public IObservable<Unit> Remove(TInstallableEntity entity)
        {
            // The installed version is read when Remove is called, not when the result is
            // subscribed.
            var version = entity.InstalledVersion;
            return _resolver.ResolveData(entity.Entity)
                            .SelectMany(data => _storage.Remove(data, version))
                            .ToArray()
                            .SelectMany(_ => _contentRemovalService.Remove(entity).ToArray())
                            .Select(_ => Unit.Default);
        }
    }
}
