using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Progress is keyed by workflow and phase. Store requires non-null progress, but the two keys
    /// carry no annotation. Retrieve returns the stored progress for that key pair asynchronously.
    /// </summary>
    public interface IWorkflowProgressRepository
    {
        /// <summary>
        /// Store progress in the database for a given step and phase.
        /// </summary>
        /// <returns>A <see cref="IObservable{T}"/>, which signals the asynchronous
        /// save.</returns>
        [NotNull]
        IObservable<UniRx.Unit> Store(
            string workflow, 
            string phase, 
            [NotNull] WorkflowProgress progress);
        
        /// <summary>
        /// Get the progress of a given phase in the workflow.
        /// </summary>
        /// <param name="workflow">An workflow component to retrieve.</param>
        /// <param name="phase">An workflow phase component to retrieve.</param>
        /// <returns> The progress information as a <see cref="WorkflowProgress" />. </returns>
        [NotNull]
        IObservable<WorkflowProgress> Retrieve(string workflow, string phase);
    }
}
