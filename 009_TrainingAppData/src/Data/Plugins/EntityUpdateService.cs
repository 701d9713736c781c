/*
 * Refreshes an installed entity's stored entry from the data the resolver returns, but keeps the
 * thumbnail path cached for the installed copy, which points at the downloaded local file rather
 * than the server's path.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Keeps an installed entity's stored entry up to date with the server's (e.g. a renewed licence), keeping the
    /// entry's local thumbnail.
    /// </summary>
    public sealed class EntityUpdateService<TEntity, TData, TInstallableEntity> : IContentUpdateService<TInstallableEntity>
        where TEntity : class, IContentEntity
        where TData : class, IContentData
        where TInstallableEntity : InstallableEntityBase<TEntity>
    {
        [NotNull] private readonly IContentEntityDataResolver<TEntity, TData> _resolver;
        [NotNull] private readonly IContentEntityStorage<TData> _storage;

        public EntityUpdateService([NotNull] IContentEntityDataResolver<TEntity, TData> resolver, [NotNull] IContentEntityStorage<TData> storage)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
        }

        public IObservable<Unit> Update(TInstallableEntity entity) =>
            _resolver.ResolveData(entity.Entity).SelectMany(remote =>
            {
                // The JSON round trip makes a separate copy, so setting the thumbnail does not
                // change the resolver's object; members that do not survive serialisation are
                // lost.
                var data = JsonConvert.DeserializeObject<TData>(JsonConvert.SerializeObject(remote));
                data.Thumbnail = entity.CachedContentData.Thumbnail;
                // One store per resolved entry; an empty resolver result stores nothing.
                return _storage.Store(data);
            });
    }
}
