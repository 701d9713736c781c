/*
 * Saves content data records by rewriting the whole collection through an exporter. Adding or
 * removing a record first reads every current entry from the repository and filters it by key,
 * ignoring case. The resulting array is then written to the storage path, which an optional
 * processor may adjust. Update instead writes one record straight to the storage path without
 * processing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ContentEntityStorage<TData> : IContentEntityStorage<TData>
    where TData : IContentData
    {
        [NotNull] private readonly IRelativePathProcessor _relativePathProcessor;
        [NotNull] private readonly IDataExporter _exporter;
        [NotNull] private readonly EntityWithThumbnailsRepository<TData> _repository;
        [NotNull] private readonly string _storagePath;

        public ContentEntityStorage([NotNull] EntityWithThumbnailsRepository<TData> repository,
                                    [NotNull] IDataExporter exporter,
                                    [NotNull] string storagePath, IRelativePathProcessor relativePathProcessor)
        {
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _storagePath = storagePath ?? throw new ArgumentNullException(nameof(storagePath));
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            // This dependency is optional and not null-checked. When it is absent, the storage
            // path is used as it is.
            _relativePathProcessor = relativePathProcessor;
        }

        public IObservable<Unit> Store(TData content)
        {
            // An existing entry with the same key is dropped first, so storing replaces it instead
            // of adding a duplicate. For example, stored keys "A", "b" plus a new "B" gives "A",
            // "B".
            return _repository.GetAll().Where(d => !EntryEquals(d, content)).ToArray().SelectMany(entries => Store(entries.Append(content)));
        }

        public IObservable<Unit> Update(TData contentData)
        {
            return _exporter.Store(_storagePath, contentData);
        }

        public IObservable<Unit> Remove(TData entity)
        {
            // Removing a key that is not present writes the collection back unchanged.
            return _repository.GetAll().Where(d => !string.Equals(d.Key, entity.Key, StringComparison.OrdinalIgnoreCase)).ToArray().SelectMany(Store);
        }

        private static bool EntryEquals([NotNull] TData a, [NotNull] TData b)
        {
            return string.Equals(a.Key, b.Key, StringComparison.OrdinalIgnoreCase);
        }

        [NotNull]
        private IObservable<Unit> Store([NotNull] IEnumerable<TData> entries)
        {
            // The processor receives the exporter as well, so the final path may depend on which
            // exporter is used.
            return _exporter.Store(_relativePathProcessor != null ? _relativePathProcessor.ProcessPathForExporters(_exporter, _storagePath): _storagePath, entries.ToArray());
        }
    }
}
