using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides updates for content.
    /// </summary>
    public interface IContentUpdateService<in T>
        where T : IInstallableEntity
    {
        /// <summary>
        /// Updates a virtual training exercise.
        /// </summary>
        /// <param name="entity">The entity to update.</param>
        /// <returns>Signals when the asynchronous download operation has finished.
        /// </returns>
        [NotNull]
        IObservable<Unit> Update([NotNull] T entity);
    }
}
