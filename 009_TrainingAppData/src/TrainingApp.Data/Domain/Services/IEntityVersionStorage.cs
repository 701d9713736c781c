/*
 * Stores an entity's version with its data. Removal identifies the version by a System.Version
 * instead of the version type.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using JetBrains.Annotations;

    using UniRx;

    public interface IEntityVersionStorage<in TData, in TVersion>
    {
        [NotNull]
        IObservable<Unit> Store([NotNull] TData entity, [NotNull] TVersion entityVersion);

        [NotNull]
        IObservable<Unit> Remove([NotNull] TData entity, [NotNull] Version entityVersion);
    }
}
