using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides methods to resolve an absolute position within a
    /// <see cref="WorkflowPhase"/> from a diffusive, internal progress
    /// state.
    /// </summary>
    public interface IPhasePositionResolver
    {
        /// <summary>
        /// Resolve a <see cref="WorkflowProgress"/> instance to
        /// a <see cref="PhasePosition"/>.
        /// </summary>
        /// <param name="progress">The progress state.</param>
        /// <returns>A <see cref="PhasePosition"/> resolved from the given progress.</returns>
        PhasePosition ResolvePosition([NotNull] WorkflowProgress progress);

        /// <summary>
        /// Resolve a <see cref="PhasePosition"/> instance to a
        /// <see cref="WorkflowProgress"/>.
        /// </summary>
        /// <remarks>
        /// The returned progress state may be <c>null</c>, depending on
        /// the chosen position.
        /// </remarks>
        /// <param name="position">The absolute position.</param>
        /// <returns>A <see cref="WorkflowProgress"/> from which the
        /// given absolute position may be recreated, possibly <c>null</c>.</returns>
        [CanBeNull]
        WorkflowProgress ResolveProgress(PhasePosition position);
    }
}
