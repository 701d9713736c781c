/*
 * Writes bytes or text to paths relative to the exporter, each with optional progress. AppendPath
 * hides the base method and returns an exporter, so a sub-path exporter keeps the storing methods.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using Zallabex.TrainingApp.Domain;

    using JetBrains.Annotations;

    using UniRx;
    using Unit = UniRx.Unit;

    public interface IDataExporter : IPathResolver
    {
        [NotNull]
        [Pure]
        new IDataExporter AppendPath([NotNull] string path);

        [NotNull]
        [Pure]
        IObservable<Unit> StoreData([NotNull] string relativePath, [NotNull] byte[] data, [CanBeNull] IProgress<float> progress);

        [NotNull]
        [Pure]
        IObservable<Unit> StoreText([NotNull] string relativePath, [NotNull] string text, [CanBeNull] IProgress<float> progress);
    }
}
