using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Adress of a <see cref="WorkflowSubStep"/>.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSubStepAddress
    {
        /// <summary>
        /// Internal, so only this assembly builds addresses. Arguments are stored unchecked, so
        /// callers must pass the phase and step that actually hold the substep.
        /// </summary>
        internal WorkflowSubStepAddress(
            [NotNull] WorkflowPhase phase, 
            [NotNull] WorkflowStep step,
            [NotNull] WorkflowSubStep subStep)
        {
            Phase = phase;
            Step = step;
            SubStep = subStep;
        }

        /// <summary>
        /// Gets the parent phase.
        /// </summary>
        [NotNull]
        public WorkflowPhase Phase { get; }

        /// <summary>
        /// Gets the parent step.
        /// </summary>
        [NotNull]
        public WorkflowStep Step { get; }

        /// <summary>
        /// Gets the substep.
        /// </summary>
        [NotNull]
        public WorkflowSubStep SubStep { get; }

    }
}
