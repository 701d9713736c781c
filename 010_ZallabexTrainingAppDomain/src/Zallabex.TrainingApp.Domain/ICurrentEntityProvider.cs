using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Publishes the change of the current <see cref="T"/>.
    /// </summary>
    /// <typeparam name="T">The entity type to select.</typeparam>
    public interface ICurrentEntityProvider<out T> where T : class
    {
        /// <summary>
        /// Fires when the current entity has changed.
        /// </summary>
        event Action<T> Changed;

        /// <summary>
        /// Gets the current entity.
        /// </summary>
        /// <value>The current entity.</value>
        [CanBeNull]
        T Current { get; }
    }
}
