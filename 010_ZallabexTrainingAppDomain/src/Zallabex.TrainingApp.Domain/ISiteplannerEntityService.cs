using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to download entities from a siteplanner endpoint
    /// </summary>
    public interface ISiteplannerEntityService<out TEntity>
    {
        /// <summary>
        /// Get all entities from the backend
        /// </summary>
        /// <returns>A observable, which returns the entities</returns>
        [NotNull]
        IObservable<TEntity> GetAllFromVAL();
    }
}
