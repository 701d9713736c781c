/*
 * Turns step progress values into the phase label and progress bar. Values pushed into the subject
 * are handled on the main thread and shown as one-based "current / total" text with a 0-to-1 bar
 * value. Reaching the last step also updates and submits the workflow completion state.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed partial class PhaseProgressPresenter : IDisposable
    {
        [NotNull]
        private readonly IWorkflowStepProgressService _service;
        
        [CanBeNull]
        private readonly IDisposable _subscription;

        [NotNull]
        private readonly IPhaseProgressView _view;

        [NotNull]
        private readonly ISubject<StepProgress> _progress = new Subject<StepProgress>();

        public PhaseProgressPresenter([NotNull] IPhaseProgressView view, [NotNull] IWorkflowStepProgressService service)
        {
            if (service == null) { throw new ArgumentNullException(nameof(service)); }

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _service = service ?? throw new ArgumentNullException(nameof(service));

            _subscription = _progress.ObserveOnMainThread().Subscribe(HandleProgressChange);
        }
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        private void HandleProgressChange(StepProgress progress)
        {
            _view.SetProgressText($"{progress.Current + 1} / {progress.Total}");

            // Current is zero-based, so Current 4 with Total 5 is the last step; completion is
            // submitted each time such a progress value is handled.
            if (progress.Current + 1 == progress.Total)
            {
                WorkflowCompletionTest.Instance._WorkflowCompletion.UpdateCompletionState(true);
                WorkflowCompletionTest.Instance._WorkflowCompletion.SubmitCompletionStates();
            }
                

            // Dividing by Total - 1 makes the last step exactly 1 (4 / 4 for Total 5); a Total of
            // 0 or 1 gives 0 and avoids division by zero.
            var progressValue = progress.Total > 1
                ? progress.Current / (progress.Total - 1f)
                : 0.0f;
            
            _view.SetProgressValue(Mathf.Clamp01(progressValue));
        }
    }
}
