/*
 * Combines a remote data loader, a local exporter and a progress sink into one immutable object
 * that download code passes around. Every Append or With method returns a new driver and leaves
 * this one unchanged. Path appends move the remote side, the local side or both, and progress
 * methods wrap the current progress chain. Loads and BasePath go to the loader, stores and
 * ResolvePath go to the exporter, and float reports go through the progress chain, whose links may
 * tag each value with a description.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed class DownloadDriver : IDataLoader, IPathResolver, IDataExporter, IProgress<float>
    {
        [NotNull]
        private readonly IDataExporter _exporter;

        [NotNull]
        private readonly IDataLoader _loader;

        [NotNull]
        private readonly IDownloadProgress _progress;

        public DownloadDriver(
            [NotNull] IDataLoader loader,
            [NotNull] IDataExporter exporter,
            [NotNull] IProgress<float> progress)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            // A plain float sink cannot take descriptions, so the root of the chain is wrapped in
            // a link that accepts descriptions and discards them.
            _progress = new DownloadProgressWithoutDescription(progress ?? throw new ArgumentNullException(nameof(progress)));
        }

        /// <summary>
        /// The derived drivers use this constructor to pass on an existing progress chain without
        /// wrapping it again.
        /// </summary>
        private DownloadDriver(
            [NotNull] IDataLoader loader,
            [NotNull] IDataExporter exporter,
            [NotNull] IDownloadProgress progress)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _progress = progress ?? throw new ArgumentNullException(nameof(progress));
        }

        /// <summary>
        /// Comes from the remote loader only; the local exporter's location is not reflected here.
        /// </summary>
        public string BasePath => _loader.BasePath;

        [NotNull]
        [Pure]
        public DownloadDriver AppendLocalPath([NotNull] string path)
        {
            // Only the local side moves, so loads still read from the same remote location.
            return new DownloadDriver(_loader, _exporter.AppendPath(path), _progress);
        }

        [NotNull]
        [Pure]
        public DownloadDriver AppendPaths([NotNull] string remotePath, [NotNull] string localPath)
        {
            if (remotePath == null)
            {
                throw new ArgumentNullException(nameof(remotePath));
            }

            if (localPath == null)
            {
                throw new ArgumentNullException(nameof(localPath));
            }

            // Both sides move together, so a name loaded from the new remote folder can be stored
            // under the same name in the new local folder.
            return new DownloadDriver(_loader.AppendPath(remotePath), _exporter.AppendPath(localPath), _progress);
        }

        [Pure]
        IDataLoader IDataLoader.AppendPath(string path)
        {
            // Through the loader interface only the remote side moves. The result is still a full
            // driver that keeps the same exporter and progress chain.
            return new DownloadDriver(_loader.AppendPath(path), _exporter, _progress);
        }

        [Pure]
        IDataExporter IDataExporter.AppendPath(string path)
        {
            // Through the exporter interface this behaves the same as AppendLocalPath and leaves
            // the loader untouched.
            return AppendLocalPath(path);
        }

        [Pure]
        public IObservable<byte[]> LoadData(string relativePath, IProgress<float> progress)
        {
            return _loader.LoadData(relativePath, progress);
        }

        [Pure]
        public IObservable<string> LoadText(string relativePath, IProgress<float> progress)
        {
            return _loader.LoadText(relativePath, progress);
        }

        public void Report(float value)
        {
            // Lets the driver itself be passed as a float progress sink. Values pass through
            // whatever links the With methods have added.
            _progress.Report(value);
        }

        [Pure]
        public string ResolvePath(string relativePath)
        {
            // Resolves against the local exporter, so the result is where stored data lives, not
            // the remote location.
            return _exporter.ResolvePath(relativePath);
        }

        [Pure]
        public IObservable<Unit> StoreData(string relativePath, byte[] data, IProgress<float> progress)
        {
            return _exporter.StoreData(relativePath, data, progress);
        }

        [Pure]
        public IObservable<Unit> StoreText(string relativePath, string text, IProgress<float> progress)
        {
            return _exporter.StoreText(relativePath, text, progress);
        }

        [NotNull]
        public DownloadDriver WithDescription([NotNull] string description)
        {
            // Floats reported through the new driver are tagged with this description, unless a
            // one-shot override is pending. Reports that already carry a description pass through
            // unchanged.
            return new DownloadDriver(_loader, _exporter,
                new DownloadProgressWithDescription(_progress, description));
        }

        [NotNull]
        public DownloadDriver WithLoader([NotNull] IDataLoader loader)
        {
            // The new loader is moved to this driver's current base path, so relative loads keep
            // resolving to the same place under the new source.
            return new DownloadDriver(loader.AppendPath(BasePath), _exporter, _progress);
        }

        [NotNull]
        [Pure]
        public DownloadDriver WithProgress(
            [NotNull] IProgress<float> progress)
        {
            // Float reports now go only to the given sink and no longer reach the previous chain.
            // Description overrides still reach the previous chain.
            return new DownloadDriver(_loader, _exporter,
                new DownloadWithProgress(_progress, progress));
        }

        [NotNull]
        [Pure]
        public DownloadDriver WithProgress(
            [NotNull] IProgress<CurrentDownloadProgress> progress,
            [NotNull] string description)
        {
            // Drops the existing progress chain and starts a new one that sends described values
            // straight to the given sink.
            return new DownloadDriver(_loader, _exporter, new DownloadProgressWithDescription(progress, description));
        }

        /// <summary>
        /// Every link accepts both bare values and described values, and can have its next
        /// description replaced once.
        /// </summary>
        private interface IDownloadProgress : IProgress<float>, IProgress<CurrentDownloadProgress>
        {
            void OverrideDescription([CanBeNull] string description);
        }

        private sealed class DownloadProgressWithDescription : IDownloadProgress
        {
            [NotNull]
            private readonly string _description;

            [NotNull]
            private readonly IProgress<CurrentDownloadProgress> _progress;

            /// <summary>
            /// Set by OverrideDescription and cleared by the next float report, so an override
            /// labels exactly one value.
            /// </summary>
            [CanBeNull]
            private string _overrideDescription;

            internal DownloadProgressWithDescription(
                [NotNull] IProgress<CurrentDownloadProgress> progress,
                [NotNull] string description)
            {
                _progress = progress ?? throw new ArgumentNullException(nameof(progress));
                _description = description;
            }

            public void OverrideDescription(string description)
            {
                _overrideDescription = description;
            }

            public void Report(float value)
            {
                // Example: with the description "assets" and the override "logo.png" pending,
                // Report(0.5) sends (0.5, "logo.png"), and a following Report(0.6) sends (0.6,
                // "assets").
                _progress.Report(new CurrentDownloadProgress(value, GetDescription()));
            }

            public void Report(CurrentDownloadProgress value)
            {
                // A report that already has a description keeps it. Neither the fixed description
                // nor a pending override is applied.
                _progress.Report(value);
            }

            [NotNull]
            private string GetDescription()
            {
                return TakeOverride() ?? _description;
            }

            [CanBeNull]
            private string TakeOverride()
            {
                var description = _overrideDescription;
                // Clearing the field here is what makes the override apply only once.
                _overrideDescription = null;
                return description;
            }
        }

        /// <summary>
        /// Splits a described report in two: the text goes back to the previous chain as a pending
        /// override, and the number goes to the newly attached sink.
        /// </summary>
        private sealed class DownloadWithProgress : IDownloadProgress
        {
            [NotNull]
            private readonly IDownloadProgress _downloadProgress;

            [NotNull]
            private readonly IProgress<float> _progress;

            internal DownloadWithProgress(
                [NotNull] IDownloadProgress downloadProgress,
                [NotNull] IProgress<float> progress)
            {
                _downloadProgress = downloadProgress ?? throw new ArgumentNullException(nameof(downloadProgress));
                _progress = progress ?? throw new ArgumentNullException(nameof(progress));
            }

            public void OverrideDescription(string description)
            {
                _downloadProgress.OverrideDescription(description);
            }

            public void Report(float value)
            {
                _progress.Report(value);
            }

            public void Report(CurrentDownloadProgress value)
            {
                // The description is parked on the previous chain first, so the next float report
                // that passes through that chain carries this text.
                _downloadProgress.OverrideDescription(value.Description);
                _progress.Report(value.Progress);
            }
        }
        
        private sealed class DownloadProgressWithoutDescription : IDownloadProgress
        {
            private readonly IProgress<float> _progress;

            internal DownloadProgressWithoutDescription([NotNull] IProgress<float> progress)
            {
                _progress = progress ?? throw new ArgumentNullException(nameof(progress));
            }

            /// <summary>
            /// The root link has no description to replace, so overrides are dropped here.
            /// </summary>
            public void OverrideDescription(string description)
            {
                
            }

            public void Report(float value)
            {
                _progress.Report(value);
            }

            public void Report(CurrentDownloadProgress value)
            {
                // Only the number reaches the plain sink, and the description is dropped.
                _progress.Report(value.Progress);
            }
        }
    }
}
