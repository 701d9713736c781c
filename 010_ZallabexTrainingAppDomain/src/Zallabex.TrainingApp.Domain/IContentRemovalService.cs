using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to trigger removal of a
    /// <see cref="IInstallableEntity"/>.
    /// </summary>
    public interface IContentRemovalService<in T>
        where T : IInstallableEntity
    {
        /// <summary>
        /// Trigger asynchronous removal of a specified managed entity.
        /// </summary>
        /// <param name="entity">The entity to remove.</param>
        /// <returns>Signals when the asynchronous operation has finished.
        /// </returns>
        [NotNull]
        IObservable<Unit> Remove([NotNull] T entity);
    }
}
