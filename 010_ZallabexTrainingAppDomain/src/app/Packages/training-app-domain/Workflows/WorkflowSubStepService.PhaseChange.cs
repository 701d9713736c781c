/*
 * Resets the sub-step service for a new phase, or for no phase, and loads that phase's steps
 * asynchronously.
 */
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public sealed partial class WorkflowSubStepService
    {
        /// <inheritdoc />
        public void HandlePhaseChange(WorkflowPhase phase)
        {
            Dispose();
            CurrentPhase = phase;
            _steps.Clear();
            _subSteps.Clear();

            if (phase == null)
            {
                return;
            }

            // ToArray gathers every step, so there is one AddRange and one count notification;
            // errors go to HandleError.
            _subscription = _stepRepository.GetAll(phase).ToArray().Subscribe(steps =>
            {
                _steps.AddRange(steps);
                OnStepCountChanged();
            }, HandleError);
        }
    }
}
