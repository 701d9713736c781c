/*
 * Reads files under a base folder as bytes or text through deferred observables, so the read
 * happens on subscription and an I/O exception reaches the subscriber as OnError. AppendPath
 * returns a new loader rooted in the combined folder.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Loads content from a local folder (the installed content, or the content shipped with the app).
    /// </summary>
    public sealed class LocalDataLoader : IDataLoader
    {
        [NotNull] private readonly string _basePath;

        public LocalDataLoader([NotNull] string basePath)
        {
            _basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
        }

        public string BasePath => _basePath;

        public IDataLoader AppendPath(string path) => new LocalDataLoader(Path.Combine(_basePath, path));

        public IObservable<byte[]> LoadData(string relativePath, IProgress<float> progress) =>
            Load(relativePath, progress, File.ReadAllBytes);

        public IObservable<string> LoadText(string relativePath, IProgress<float> progress) =>
            Load(relativePath, progress, File.ReadAllText);

        /// <summary>
        /// A rooted relativePath replaces the base path in Path.Combine; GetFullPath then
        /// normalises segments such as '..'.
        /// </summary>
        public string ResolvePath(string relativePath) =>
            Path.GetFullPath(Path.Combine(_basePath, relativePath ?? throw new ArgumentNullException(nameof(relativePath))));

        [NotNull]
        private IObservable<T> Load<T>([NotNull] string relativePath, [CanBeNull] IProgress<float> progress, [NotNull] Func<string, T> read) =>
            Observable.Defer(() =>
            {
                var data = read(ResolvePath(relativePath));
                // Progress goes straight to 1 once the whole file has been read.
                progress?.Report(1f);
                return Observable.Return(data);
            });
    }
}
