using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to manage a repository of <see cref="TEntity"/> instances.
    /// </summary>
    /// <typeparam name="TEntity">The type of contained entities.</typeparam>
    public interface IRepository<out TEntity>
    {
        /// <summary>
        /// Get all entities in the repository.
        /// </summary>
        /// <returns>An observable, which signals the asynchronous
        /// retrieval.</returns>
        [NotNull]
        IObservable<TEntity> GetAll();
    }
}
