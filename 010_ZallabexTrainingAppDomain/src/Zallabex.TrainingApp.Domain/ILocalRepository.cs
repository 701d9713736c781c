using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to load entities from a local data repository.
    /// </summary>
    public interface ILocalRepository<out TEntity>
    {
        /// <summary>
        /// Get all locally stored entities.
        /// </summary>
        /// <returns>A observable, which signals the asynchronous
        /// retrieval.</returns>
        [NotNull]
        IObservable<TEntity> GetAllFromLocal();
    }
}
