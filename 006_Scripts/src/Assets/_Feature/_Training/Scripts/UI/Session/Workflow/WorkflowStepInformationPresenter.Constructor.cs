/*
 * The constructor routes phase and step changes from the two providers through subjects onto the
 * main thread, into DisplayPhase and DisplayStep. It then pushes the current phase and step, so
 * the view is filled without waiting for a change.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal sealed partial class WorkflowStepInformationPresenter
    {
        public WorkflowStepInformationPresenter([NotNull] IWorkflowStepInformationView view,
            [NotNull] ICurrentEntityProvider<WorkflowPhase> phases, [NotNull] ICurrentEntityProvider<WorkflowStep> steps)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _subscriptions = new CompositeDisposable
            {
                _phaseChanges.ObserveOnMainThread().Subscribe(DisplayPhase),
                _stepChanges.ObserveOnMainThread().Subscribe(DisplayStep)
            };
            phases.Changed += _phaseChanges.OnNext;
            steps.Changed += _stepChanges.OnNext;
            // Pushed only after the subscriptions exist, so these first values reach DisplayPhase
            // and DisplayStep.
            _phaseChanges.OnNext(phases.Current);
            _stepChanges.OnNext(steps.Current);
        }
    }
}
