using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a service to load localized instances of
    /// <see cref="TEntity"/>, associated with a
    /// <see cref="InstallableProduct"/>.
    /// </summary>
    /// <typeparam name="TEntity">The type of entity provided.</typeparam>
    /// <typeparam name="TParent">The parent type.</typeparam>
    public interface IContentEntityService<in TParent, out TEntity>
        where TEntity : class, IContentEntity
    {
        /// <summary>
        /// Gets the associated entities.
        /// </summary>
        /// <returns>A <see cref="IObservable{T}"/>, which asynchronously
        /// collects all associated <see cref="TEntity"/> instances.</returns>
        [NotNull]
        IObservable<TEntity> GetEntities([NotNull] TParent parent);
    }
}
