using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to map a <see cref="IContentEntity"/>
    /// to a ready-to-install <see cref="TInstallableEntity"/> instance.
    /// </summary>
    /// <typeparam name="TEntity">The type of the mapped entity.</typeparam>
    /// <typeparam name="TVersion">The type of the version information.</typeparam>
    /// <typeparam name="TInstallableEntity">The type of the created installable entity.</typeparam>
    public interface IInstallableEntityFactory<in TEntity, in TVersion, out TInstallableEntity>
        where TEntity : class, IContentEntity
        where TVersion: EntityVersionBase<TEntity>
    {
        /// <summary>
        /// Create a new <see cref="TInstallableEntity"/> exhibiting
        /// the specified <see cref="TEntity"/> instance.
        /// </summary>
        /// <param name="entity">The entity to create for.</param>
        /// <param name="versions">The associated versions.</param>
        /// <param name="location">The installation locations available.</param>
        /// <returns>A <see cref="InstallableItemBase"/> for the specified
        /// entity.</returns>
        [NotNull]
        TInstallableEntity Create(
            [NotNull] TEntity entity,
            [NotNull] TVersion versions,
            SourceLocationType location);
    }
}
