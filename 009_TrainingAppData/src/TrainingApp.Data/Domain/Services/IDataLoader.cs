/*
 * Reads bytes or text from paths relative to BasePath, with optional progress. AppendPath hides
 * the base method so that the result of appending a path is still a loader.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using Zallabex.TrainingApp.Domain;

    using JetBrains.Annotations;

    using UniRx;

    public interface IDataLoader : IPathResolver
    {
        [NotNull]
        string BasePath { get; }

        [NotNull]
        [Pure]
        new IDataLoader AppendPath([NotNull] string path);

        [NotNull]
        [Pure]
        IObservable<byte[]> LoadData([NotNull] string relativePath, [CanBeNull] IProgress<float> progress);

        [NotNull]
        [Pure]
        IObservable<string> LoadText([NotNull] string relativePath, [CanBeNull] IProgress<float> progress);
    }
}
