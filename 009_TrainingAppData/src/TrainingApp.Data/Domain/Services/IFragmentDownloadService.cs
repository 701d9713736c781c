/*
 * Downloads one fragment of an entity through a shared download driver and exposes an estimated
 * effort for that fragment.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;
    using Zallabex.TrainingApp.Data.Equipment;
    using JetBrains.Annotations;
    using UniRx;

    public interface IFragmentDownloadService<in TEntity>
    {
        float EstimatedEffort { get; }

        [NotNull]
        IObservable<Unit> Download([NotNull] TEntity entity, [NotNull] DownloadDriver driver);
    }
}
