using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides information about workflow steps.
    /// </summary>
    public sealed class WorkflowStepProgressService: IWorkflowStepProgressService
    {
        /// <inheritdoc />
        public event Action<StepProgress> ProgressChanged;

        /// <summary>
        /// Value representing substep index within workflow.
        /// </summary>
        private int _currentStep;
        
        /// <summary>
        /// Reference to <see cref="IWorkflowSubStepService"/>.
        /// </summary>
        [NotNull]
        private readonly IWorkflowSubStepService _stepService;

        /// <summary>
        /// Reference to <see cref="ICurrentEntityProvider{WorkflowSubStep}"/>.
        /// </summary>
        [NotNull]
        private readonly ICurrentEntityProvider<WorkflowSubStep> _currentStepProvider;

        /// <summary>
        /// Initializes a ne winstance of the <see cref="WorkflowStepProgressService" /> class. 
        /// </summary>
        /// <param name="stepService">Reference to <see cref="IWorkflowSubStepService"/>.</param>
        /// <param name="currentStepProvider">Reference to <see cref="ICurrentEntityProvider{WorkflowSubStep}"/>.</param>
        public WorkflowStepProgressService(
            [NotNull] IWorkflowSubStepService stepService,
            [NotNull] ICurrentEntityProvider<WorkflowSubStep> currentStepProvider
        )
        {
            // No progress is published from the constructor. The first event comes from a substep
            // change or a step count change.
            _stepService = stepService;
            stepService.StepCountChanged += UpdateProgress;
            _currentStepProvider = currentStepProvider;
            currentStepProvider.Changed += HandleStepChange;
        }

        /// <summary>
        /// Handles substep change.
        /// </summary>
        /// <param name="step">New substep.</param>
        private void HandleStepChange([CanBeNull] WorkflowSubStep step)
        {
            // The index counts across all substeps of the phase, not within the step. A null
            // substep reports position 0.
            _currentStep = step!=null?_stepService.IndexOf(step):0;
            ProgressChanged?.Invoke(new StepProgress(_currentStep, _stepService.TotalSteps));
        }

        /// <summary>
        /// Updates workflow progress.
        /// </summary>
        private void UpdateProgress()
        {
            // Reuses the substep handler so that a new step count republishes progress for the
            // current substep with the new total.
            HandleStepChange(_currentStepProvider.Current);
        }
    }
}
