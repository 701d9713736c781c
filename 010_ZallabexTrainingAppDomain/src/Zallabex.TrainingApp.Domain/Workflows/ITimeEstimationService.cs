using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides a service to estimate total simulation length.
    /// </summary>
    public interface ITimeEstimationService<in T>
    {
        /// <summary>
        /// Asynchronously retrieves total estimated length of a type.
        /// </summary>
        /// <returns>An observable providing the estimated <see cref="TimeSpan"/>.</returns>
        [NotNull]
        IObservable<TimeSpan> GetDuration([NotNull] T entity);
    }
}
