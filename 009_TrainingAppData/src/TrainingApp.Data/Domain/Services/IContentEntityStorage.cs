/*
 * Removes, stores and updates content data. Each call returns an observable of Unit, which signals
 * completion rather than delivering a result value.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using Zallabex.TrainingApp.Domain;

    using JetBrains.Annotations;

    using UniRx;

    public interface IContentEntityStorage<in TData> where TData : IContentData
    {
        [NotNull]
        IObservable<Unit> Remove([NotNull] TData entity);

        [NotNull]
        IObservable<Unit> Store([NotNull] TData content);

        [NotNull]
        IObservable<Unit> Update([NotNull] TData contentData);
    }
}
