/*
 * Chooses between the workflow's and the assessment's sub-step providers by workflow status: the
 * assessment provider while the state is Assessment, the workflow provider otherwise. Changes from
 * the provider not in use are dropped. Switching provider raises Changed with the new provider's
 * current sub-step. Both providers stay subscribed for the object's lifetime, and Current always
 * reads the active one directly.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The current sub-step as the workflow shows it, or as the assessment does while one runs.
    /// </summary>
    public sealed class SwitchingSubStepProvider : ICurrentEntityProvider<WorkflowSubStep>
    {
        [NotNull] private readonly ICurrentEntityProvider<WorkflowSubStep> _workflow;
        [NotNull] private readonly ICurrentEntityProvider<WorkflowSubStep> _assessment;
        [NotNull] private ICurrentEntityProvider<WorkflowSubStep> _current;

        public SwitchingSubStepProvider(
            [NotNull, Inject(Id = "Workflow")] ICurrentEntityProvider<WorkflowSubStep> workflow,
            [NotNull, Inject(Id = "Assessment")] ICurrentEntityProvider<WorkflowSubStep> assessment,
            [NotNull] IWorkflowStatusService statusService)
        {
            _workflow = workflow ?? throw new ArgumentNullException(nameof(workflow));
            _assessment = assessment ?? throw new ArgumentNullException(nameof(assessment));
            // Read at construction so that Current is right before the first state change.
            _current = GetCurrent(statusService.CurrentState);
            workflow.Changed += subStep => HandleChange(workflow, subStep);
            assessment.Changed += subStep => HandleChange(assessment, subStep);
            statusService.StateChanged += HandleStateChange;
        }

        public event Action<WorkflowSubStep> Changed;

        public WorkflowSubStep Current => _current.Current;

        private void HandleChange([NotNull] ICurrentEntityProvider<WorkflowSubStep> source, [CanBeNull] WorkflowSubStep subStep)
        {
            // A reference comparison tells which source raised the event, since both sources have
            // the same type.
            if (ReferenceEquals(source, _current))
            {
                Changed?.Invoke(subStep);
            }
        }

        private void HandleStateChange(WorkflowState state)
        {
            var current = GetCurrent(state);
            // A state change that keeps the same provider, such as one between two states other
            // than Assessment, raises nothing.
            if (ReferenceEquals(current, _current))
            {
                return;
            }

            _current = current;
            Changed?.Invoke(Current);
        }

        [NotNull]
        private ICurrentEntityProvider<WorkflowSubStep> GetCurrent(WorkflowState state) =>
            state == WorkflowState.Assessment ? _assessment : _workflow;
    }
}
