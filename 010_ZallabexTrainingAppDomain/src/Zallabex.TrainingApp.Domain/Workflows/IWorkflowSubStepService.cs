using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Step lookups are relative to CurrentPhase, which can be null, so index-based calls depend on
    /// HandlePhaseChange having set a phase. TotalSteps counts executable steps including every
    /// sub-step, while StepCount counts only the steps of the current phase. StepCountChanged fires
    /// after the total changes. IndexOf has two overloads, one for steps and one for sub-steps.
    /// </summary>
    public interface IWorkflowSubStepService
    {
        /// <summary>
        /// Raises an event after the total amount of step has changed.
        /// </summary>
        event Action StepCountChanged;

        /// <summary>
        /// Gets the <see cref="WorkflowPhase"/> being currently active.
        /// </summary>
        [CanBeNull]
        WorkflowPhase CurrentPhase { get; }

        /// <summary>
        /// Gets the total amount of executable training steps considering every given sub-step.
        /// </summary>
        int TotalSteps { get; }

        /// <summary>
        /// Gets the amount of <see cref="WorkflowStep"/> for the <see cref="WorkflowPhase"/> being current.
        /// </summary>
        int StepCount { get; }
        
        /// <summary>
        /// Searches for a specified <see cref="WorkflowStep"/> by its id and returns it.
        /// </summary>
        /// <param name="key">The identifier.</param>
        /// <returns>The step if it exists, else null.</returns>
        [CanBeNull]
        WorkflowStep GetStepById(string key);

        /// <summary>
        /// Gets the index of a specified step relative to the steps collection of
        /// the <see cref="CurrentPhase"/>.
        /// </summary>
        /// <param name="step">The step to look for.</param>
        /// <returns>The index of the step.</returns>
        int IndexOf([CanBeNull] WorkflowStep step);
        
        /// <summary>
        /// Gets a step at a given index in the list of steps of the <see cref="CurrentPhase"/>.
        /// </summary>
        /// <param name="stepPosition">The index to look for.</param>
        /// <returns>The wanted <see cref="WorkflowStep"/>.</returns>
        [CanBeNull]
        WorkflowStep GetStep(int stepPosition);

        /// <summary>
        /// Gets the amount of available sub-steps of a specific <see cref="WorkflowStep"/>
        /// in the current <see cref="CurrentPhase"/>.
        /// </summary>
        /// <param name="stepPosition">The index to look for.</param>
        /// <returns>The amount of sub-step for the given index</returns>
        int GetSubStepCount(int stepPosition);

        /// <summary>
        /// Gets the index of a specified sub-step.
        /// </summary>
        /// <param name="subStep">The sub-step to look for.</param>
        /// <returns>The index of the sub-step.</returns>
        int IndexOf(WorkflowSubStep subStep);

        /// <summary>
        /// Handle a specified phase.
        /// </summary>
        /// <param name="phase">The phase to handle.</param>
        void HandlePhaseChange([CanBeNull] WorkflowPhase phase);
    }
}
