using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a repository for entities, associated with a specific,
    /// external parent reference.
    /// </summary>
    public interface ISubRepository<in TParent, out TEntity>
    {
        /// <summary>
        /// Get all entities in the repository.
        /// </summary>
        /// <param name="parent">The parent of the collection to get.</param>
        /// <returns>An observable, which signals the asynchronous
        /// retrieval.</returns>
        [NotNull]
        IObservable<TEntity> GetAll([NotNull] TParent parent);
    }
}
