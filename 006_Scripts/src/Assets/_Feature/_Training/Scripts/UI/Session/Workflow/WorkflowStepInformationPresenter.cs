/*
 * Writes the current phase and step titles into its view. DisplayPhase and DisplayStep ignore null
 * input. Each of the two replay subjects holds only the latest value, so a late subscriber
 * receives the most recent phase or step. Dispose releases _subscriptions.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal sealed partial class WorkflowStepInformationPresenter : IDisposable
    {
        /// <summary>
        /// A buffer size of 1 means only the newest phase is replayed.
        /// </summary>
        private readonly ISubject<IContentEntity> _phaseChanges = new ReplaySubject<IContentEntity>(1);

        private readonly IDisposable _subscriptions;

        private readonly ISubject<WorkflowStep> _stepChanges = new ReplaySubject<WorkflowStep>(1);

        [NotNull]
        private readonly IWorkflowStepInformationView _view;

        public void Dispose()
        {
            _subscriptions.Dispose();
        }

        /// <summary>
        /// A null phase leaves the previously displayed title in place.
        /// </summary>
        private void DisplayPhase([CanBeNull] IContentEntity phase)
        {
            if (phase != null)
            {
                _view.SetPhaseTitle(phase.Title);
            }
        }

        private void DisplayStep([CanBeNull] WorkflowStep step)
        {
            if (step != null)
            {
                _view.SetStepTitle(step.Title);
            }
        }
    }
}
