using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Publishes the phase position that should be used as
    /// starting point when entering a specific
    /// <see cref="WorkflowPhase"/>.
    /// </summary>
    public interface IPhaseStartPositionService
    {
        /// <summary>
        /// Stores the phase position that should be used as
        /// starting point for the given <see cref="WorkflowPhase"/>.
        /// </summary>
        /// <param name="phase">The phase for which the position should be stored.</param>
        /// <param name="position">The position that should be used as
        /// starting point.</param>
        /// <returns>An observable containing a unit when the position
        /// was stored successfully.</returns>
        [NotNull]
        IObservable<UniRx.Unit> StorePosition([NotNull] WorkflowPhase phase, PhasePosition position);

        /// <summary>
        /// Retrieves the phase position that should be used as
        /// starting point for the given <see cref="WorkflowPhase"/>.
        /// </summary>
        /// <param name="phase">The phase for which the position should be retrieved.</param>
        /// <returns>An observable containing the phase position that should be used as starting point.</returns>
        [NotNull]
        IObservable<PhasePosition> GetStartPositionFor([NotNull] WorkflowPhase phase);
    }
}
