using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to select a specified <see cref="T"/> instance
    /// as the current context. Implementations may use this method to,
    /// e.g. navigate to a new scene, which will then operate on the given
    /// entity.
    /// </summary>
    /// <typeparam name="T">The entity type to select.</typeparam>
    public interface IEntitySelector<in T> where T : class
    {
        /// <summary>
        /// Select a specified entity as the current context.
        /// </summary>
        /// <param name="entity">The entity to make current.</param>
        void Select([CanBeNull] T entity);
    }
}
