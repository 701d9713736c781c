using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides objects to obtain information about a step navigation state.
    /// </summary>
    public interface IWorkflowSubStepNavigationInformationService
    {
        /// <summary>
        /// Raises an event when the underlying object changed.
        /// </summary>
        event Action CanNavigateChanged;

        /// <summary>
        /// Gets a value indicating whether it's possible to navigate to the previous sub-step.
        /// </summary>
        bool CanNavigateBack { get; }

        /// <summary>
        /// Gets a value indicating whether it's possible to navigate to the next sub-step.
        /// </summary>
        bool CanNavigateForward { get; }

        /// <summary>
        /// Gets a value indicating whether the workflow is complete.
        /// </summary>
        bool IsAtEnd { get; }
    }
}
