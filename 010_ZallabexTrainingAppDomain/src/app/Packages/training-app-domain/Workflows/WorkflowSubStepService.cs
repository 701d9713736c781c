using JetBrains.Annotations;
using Zenject;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Provides substeps based on current workflow phase.
    /// </summary>
    public sealed partial class WorkflowSubStepService:IWorkflowSubStepService, IDisposable
    {

        /// <summary>
        /// Reference to the <see cref="ISubRepository{TInput,TOutput}"/>.
        /// </summary>
        [NotNull]
        private readonly ISubRepository<WorkflowPhase, WorkflowStep> _stepRepository;

        /// <summary>
        /// Subscription to current step.
        /// </summary>
        [CanBeNull]
        private IDisposable _subscription;

        /// <summary>
        /// Current workflow phase.
        /// </summary>
        [CanBeNull]
        public WorkflowPhase CurrentPhase { get; private set; }
        
        /// <summary>
        /// Collection of steps.
        /// </summary>
        [NotNull]
        private readonly List<WorkflowStep> _steps=new List<WorkflowStep>();

        /// <summary>
        /// Flat list of every substep across all steps, in step then substep order. TotalSteps and
        /// IndexOf(WorkflowSubStep) read it.
        /// </summary>
        private readonly List<WorkflowSubStep> _subSteps = new List<WorkflowSubStep>();

        /// <inheritdoc />
        public event Action StepCountChanged;

        /// <inheritdoc />
        public int StepCount => _steps.Count;

        /// <summary>
        /// Counts substeps, not steps.
        /// </summary>
        public int TotalSteps => _subSteps.Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSubStepService" /> class.
        /// </summary>
        /// <param name="currentPhaseProvider">Current phase provider.</param>
        /// <param name="stepRepository">Reference to the⁄ <see cref="ISubRepository{TInput,TOutput}"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="stepRepository"/> is <see langword="null"/>.</exception>
        public WorkflowSubStepService(
            [NotNull] ICurrentEntityProvider<WorkflowPhase> currentPhaseProvider,
            [NotNull] ISubRepository<WorkflowPhase,WorkflowStep> stepRepository
        )
        {
            _stepRepository = stepRepository??throw new ArgumentNullException(nameof(stepRepository));
            // Loads for the phase that is current at construction.
            HandlePhaseChange(currentPhaseProvider.Current);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
            // Nulled so that a second Dispose does nothing.
            _subscription = null;
        }

        /// <inheritdoc />
        public WorkflowStep GetStep(int stepPosition)
        {
            // An out-of-range position gives null rather than throwing.
            return stepPosition<0||stepPosition>=StepCount?null:_steps[stepPosition];
        }

        /// <inheritdoc />
        public int IndexOf(WorkflowSubStep subStep){
            // Substeps are equal by key ignoring case, so duplicate keys in different steps
            // resolve to the first occurrence.
            return _subSteps.IndexOf(subStep);
        }

        /// <inheritdoc />
        public int GetSubStepCount(int stepPosition)
        {
            // A missing step counts as 0 substeps, for example at position -1 or at StepCount.
            return GetStep(stepPosition)?.SubStepCount??0;
        }

        /// <inheritdoc />
        public WorkflowStep GetStepById(string key)
        {
            // First key match ignoring case, or null when there is none.
            return _steps.FirstOrDefault(s=>s.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc />
        public int IndexOf(WorkflowStep step)
        {
            return _steps.IndexOf(step);
        }

        /// <summary>
        /// Handles step loading error.
        /// </summary>
        /// <param name="error">Occurred error.</param>
        private static void HandleError([NotNull] Exception error)
        {
        }

        /// <summary>
        /// Notifies about step count change.
        /// </summary>
        private void OnStepCountChanged()
        {
            // Flattens in step order so an index counts substeps from the start of the phase. For
            // example, steps with 2 and 3 substeps put the second step's first substep at 2.
            foreach(var step in _steps)
            {
                foreach(var subSteps in step.SubSteps)
                {
                    _subSteps.Add(subSteps);
                }
            }
            // Listeners run after the flat list is filled, so TotalSteps is current when they read
            // it.
            StepCountChanged?.Invoke();
        }
    }
}
