using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to map a <see cref="IContentEntity"/>
    /// to a fully-featured, installable <see cref="TEntity"/>,
    /// specifically the <see cref="ComponentWorkflow"/> and
    /// <see cref="SimulationWorkflow"/> types, which both can be made up of
    /// several further <see cref="IInstallableEntity"/> instances.
    /// </summary>
    /// <typeparam name="TEntity">The type of the created entity.</typeparam>
    public interface ICompositeInstallableEntityFactory<TEntity>
        where TEntity : class, IInstallableEntity
    {
        /// <summary>
        /// Create a new <see cref="IInstallableEntity"/> exhibiting
        /// the specified entity and version instances.
        /// </summary>
        /// <param name="variants">The entity variants.</param>
        /// <param name="versions">The associated version information.</param>
        /// <param name="thumbnails">The associated thumbnail.</param>
        /// <returns>A <see cref="IInstallableEntity"/> instance representing
        /// the virtual training exercise.</returns>
        [NotNull]
        TEntity CreateFrom(
            [NotNull] EntityVariants<TEntity> variants,
            [NotNull] IEntityVersions versions,
            [NotNull] IObservable<Texture> thumbnails);
    }
}
