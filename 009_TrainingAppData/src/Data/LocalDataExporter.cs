/*
 * Writes bytes or text to files under a base folder through deferred observables, so nothing is
 * written until subscription and each subscription writes again. Both store methods share one
 * helper that resolves the full path, creates missing folders, writes, reports full progress and
 * emits one Unit. AppendPath returns a new exporter for the combined folder and leaves this one
 * unchanged.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Stores content in a local folder; each store gives one <see cref="Unit"/> once the file is written.
    /// </summary>
    public sealed class LocalDataExporter : IDataExporter
    {
        [NotNull] private readonly string _basePath;

        public LocalDataExporter([NotNull] string basePath)
        {
            _basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
        }

        public IDataExporter AppendPath(string path) => new LocalDataExporter(Path.Combine(_basePath, path));

        public string ResolvePath(string relativePath) =>
            Path.GetFullPath(Path.Combine(_basePath, relativePath ?? throw new ArgumentNullException(nameof(relativePath))));

        public IObservable<Unit> StoreData(string relativePath, byte[] data, IProgress<float> progress) =>
            Store(relativePath, progress, path => File.WriteAllBytes(path, data));

        public IObservable<Unit> StoreText(string relativePath, string text, IProgress<float> progress) =>
            Store(relativePath, progress, path => File.WriteAllText(path, text));

        [NotNull]
        private IObservable<Unit> Store([NotNull] string relativePath, [CanBeNull] IProgress<float> progress, [NotNull] Action<string> write) =>
            Observable.Defer(() =>
            {
                var path = ResolvePath(relativePath);
                // Folders are created first because File.WriteAllBytes and File.WriteAllText fail
                // when the directory does not exist.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                write(path);
                // Progress jumps straight to 1 after the write; there are no intermediate reports.
                progress?.Report(1f);
                return Observable.Return(Unit.Default);
            });
    }
}
