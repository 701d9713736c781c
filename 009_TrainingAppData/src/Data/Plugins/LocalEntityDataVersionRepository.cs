/*
 * Keeps each entity's version entries as a JSON array file under the relative path and the entity
 * key. Storing and removing both rewrite the whole file: the current entries are loaded, those
 * with the given version dropped, any added entry appended, and the result exported.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The installed versions of each entity, kept in '&lt;path&gt;&lt;key&gt;/versions.json' of the local content.
    /// </summary>
    public sealed class LocalEntityDataVersionRepository<TData, TVersionData> : ISubRepository<TData, TVersionData>,
        IEntityVersionStorage<TData, TVersionData>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
    {
        [NotNull] private readonly IDataLoader _loader;
        [NotNull] private readonly IDataExporter _exporter;
        [NotNull] private readonly string _relativePath;

        public LocalEntityDataVersionRepository([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter, [NotNull] string relativePath)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _relativePath = relativePath ?? throw new ArgumentNullException(nameof(relativePath));
        }

        public IObservable<TVersionData> GetAll(TData parent) => _loader.LoadDataArray<TVersionData>(GetPath(parent));

        /// <summary>
        /// Storing a version already listed replaces its entry instead of adding a duplicate.
        /// </summary>
        public IObservable<Unit> Store(TData entity, TVersionData entityVersion) =>
            StoreAllBut(entity, entityVersion.ContentVersion, entityVersion);

        public IObservable<Unit> Remove(TData entity, Version entityVersion) => StoreAllBut(entity, entityVersion);

        [NotNull]
        private IObservable<Unit> StoreAllBut([NotNull] TData entity, [NotNull] Version version, params TVersionData[] added) =>
            GetAll(entity).CatchIgnore()
                          .Where(v => !Equals(v.ContentVersion, version))
                          .ToArray()
                          .SelectMany(versions => _exporter.Store(GetPath(entity), versions.Concat(added).ToArray()));

        /// <summary>
        /// No separator is inserted between the relative path and the key, so the relative path
        /// needs a trailing '/', e.g. 'products/' and key 'a' give 'products/a/versions.json'.
        /// </summary>
        [NotNull]
        private string GetPath([NotNull] TData entity) => $"{_relativePath}{entity.Key}/versions.json";
    }
}
