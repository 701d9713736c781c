using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Retrieve takes only workflow and phase, while Store also needs step and sub-step. Reads are
    /// therefore per phase and writes per sub-step.
    /// </summary>
    public interface IAssessmentRepository
    {
        /// <summary>
        /// Get the points achieved
        /// </summary>
        /// <param name="workflow">An workflow component to retrieve.</param>
        /// <param name="phase">An workflow phase component to retrieve.</param>
        /// <returns>The achieved points.</returns>
        [NotNull]
        IObservable<float> Retrieve([NotNull] string workflow, [NotNull] string phase);
        
        /// <summary>
        /// Stores amount of points in the database for a given entity.
        /// </summary>
        /// <param name="workflow">An workflow component to store.</param>
        /// <param name="phase">An workflow phase component to store.</param>
        /// <param name="step">An workflow step to store.</param>
        /// <param name="subStep">An workflow sub-step to store.</param>
        /// <param name="points">An amount of points</param>
        /// <returns>A <see cref="IObservable{T}"/>, which signals the asynchronous
        /// save.</returns>
        [NotNull]
        IObservable<Unit> Store(
            [NotNull] string workflow, 
            [NotNull] string phase, 
            [NotNull] string step,
            [NotNull] string subStep, 
            float points);
    }
}
