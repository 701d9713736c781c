using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// A JSON array of entries in the local content, each found by its key (case ignored); storing an entry replaces the
    /// one of its key. A missing file holds no entries.
    /// </summary>
    internal sealed class LocalEntries<T>
    {
        [NotNull] private readonly IDataLoader _loader;
        [NotNull] private readonly IDataExporter _exporter;
        [NotNull] private readonly string _path;
        [NotNull] private readonly Func<T, string> _key;

        internal LocalEntries([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter, [NotNull] string path, [NotNull] Func<T, string> key)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _path = path ?? throw new ArgumentNullException(nameof(path));
            _key = key;
        }

        [NotNull]
        internal IObservable<T> Find([NotNull] string key) => All().Where(entry => Matches(entry, key));

        [NotNull]
        internal IObservable<Unit> Store([NotNull] T entry) =>
            All().Where(e => !Matches(e, _key(entry))).ToArray().SelectMany(rest => _exporter.Store(_path, rest.Append(entry).ToArray()));

        [NotNull]
        internal IObservable<T> All() => _loader.LoadDataArray<T>(_path).CatchIgnore();

        private bool Matches(T entry, string key) => string.Equals(_key(entry), key, StringComparison.OrdinalIgnoreCase);
    }
}
