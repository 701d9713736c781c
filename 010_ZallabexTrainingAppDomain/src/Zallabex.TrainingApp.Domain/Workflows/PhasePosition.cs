namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// position inside of a <see cref="WorkflowPhase"/>
    /// </summary>
    public struct PhasePosition
    {
        /// <summary>
        /// index of the currently selected <see cref="WorkflowStep"/> in a <see cref="WorkflowPhase"/>
        /// </summary>
        public int Step { get; }
        
        /// <summary>
        /// index of the currently selected <see cref="WorkflowSubStep"/> in a <see cref="WorkflowStep"/>
        /// </summary>
        public int SubStep { get; }

        /// <summary>
        /// the parameterless default gives (0, 0), which callers treat as the start of a phase.
        /// </summary>
        public PhasePosition(int step, int subStep)
        {
            Step = step;
            SubStep = subStep;
        }
    }
}
