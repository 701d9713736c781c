/*
 * Writes out whatever the wrapped repository returns each time GetAll is called, then passes the
 * same entities on to the caller. GetAll gathers the whole backing sequence into one array and
 * hands it to the exporter under the fixed relative path. The entities are replayed one by one
 * only once the exporter's store emits.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Repository implementation that caches result of given base/parent repository whenever it is acquired.
    /// </summary>
    /// <typeparam name="T">Type of entities in repository</typeparam>
    public sealed class CachingRepository<T> : IRepository<T>
    {
        [NotNull] private readonly IRepository<T> _backingRepository;
        [NotNull] private readonly IDataExporter _exporter;
        [NotNull] private readonly string _relativePath;

        public CachingRepository([NotNull] IRepository<T> backingRepository,
                                 [NotNull] IDataExporter exporter,
                                 [NotNull] string relativePath)
        {
            _backingRepository = backingRepository ?? throw new ArgumentNullException(nameof(backingRepository));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _relativePath = relativePath ?? throw new ArgumentNullException(nameof(relativePath));
        }

        public IObservable<T> GetAll()
        {
            // ToArray waits for the backing sequence to complete, so the caller receives nothing
            // until the complete set is available to store.
            return _backingRepository.GetAll().ToArray().SelectMany(Store);
        }

        private IObservable<T> Store([NotNull] T[] entities)
        {
            // The entities are re-emitted once for each value the store produces. A store that
            // completes without a value yields no entities, and a store error reaches the caller.
            return _exporter.Store(_relativePath, entities).Select(_ => entities).SelectMany(e => e);
        }
    }
}
