using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides a create, read, update and delete repository for the assessment time.
    /// </summary>
    public interface ITimeTrackingRepository
    {
        /// <summary>
        /// Stores the workflow PhaseTime in the database for a given entity.
        /// </summary>
        /// <returns>A <see cref="IObservable{T}"/>, which signals the asynchronous
        /// save.</returns>
        [NotNull]
        IObservable<Unit> Store(
            string workflowKey, 
            string phaseKey, 
            float time);
            
        /// <summary>
        /// Get the PhaseTime achieved
        /// </summary>
        /// <param name="workflowKey">An workflow component to retrieve.</param>
        /// <param name="phaseKey">An workflow phase component to retrieve.</param>
        /// <returns> the PhaseTime as float </returns>
        [NotNull]
        IObservable<float> Retrieve(
            string workflowKey, 
            string phaseKey);
    }
}
