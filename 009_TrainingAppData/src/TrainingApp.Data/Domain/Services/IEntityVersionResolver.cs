/*
 * Resolves version information for an entity as an observable stream.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;
    using JetBrains.Annotations;
    using UniRx;

    public interface IEntityVersionResolver<in TEntity, out TVersion>
    {
        [NotNull]
        IObservable<TVersion> ResolveVersionData([NotNull] TEntity entity);
    }
}
