/*
 * Resolves the data of a content entity as an observable; the interface is contravariant in the
 * entity and covariant in the data.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using JetBrains.Annotations;

    public interface IContentEntityDataResolver<in TEntity, out TData>
    {
        [NotNull]
        IObservable<TData> ResolveData([NotNull] TEntity entity);
    }
}
