/*
 * Keeps an entity's version record and its device content in step by chaining the two storages.
 * Remove clears the version record before the content, and Store writes the version before the
 * content. Concat subscribes to the second operation only after the first completes, so if the
 * first fails, the second never runs.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed class EntityAndVersionStorage<TData, TVersion>
        where TData : class, IContentData
        where TVersion : class
    {
        [NotNull]
        private readonly IContentEntityStorage<TData> _deviceStorage;

        [NotNull]
        private readonly IEntityVersionStorage<TData, TVersion> _versionStorage;

        public EntityAndVersionStorage(
            [NotNull] IContentEntityStorage<TData> deviceStorage,
            [NotNull] IEntityVersionStorage<TData, TVersion> versionStorage)
        {
            _deviceStorage = deviceStorage ?? throw new ArgumentNullException(nameof(deviceStorage));
            _versionStorage = versionStorage ?? throw new ArgumentNullException(nameof(versionStorage));
        }

        internal IObservable<Unit> Remove([NotNull] TData entity, [NotNull] Version version)
        {
            return _versionStorage.Remove(entity, version)
                .Concat(_deviceStorage.Remove(entity));
        }

        internal IObservable<Unit> Store([NotNull] TData entity, [NotNull] ContentWithVersion<TData, TVersion> data)
        {
            // The version is stored against the entity passed in, but the content that gets stored
            // is the one carried in data.
            return _versionStorage.Store(entity, data.Version)
                .Concat(_deviceStorage.Store(data.Content));
        }
    }
}
