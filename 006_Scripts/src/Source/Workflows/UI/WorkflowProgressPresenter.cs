/*
 * Holds a pending phase continuation request and shows the progress view for it, then answers it
 * with Restart or Continue when the user picks one. Only the latest request is kept, and answering
 * clears it and hides the view.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed partial class WorkflowProgressPresenter : IDisposable
    {
        [NotNull]
        private readonly IWorkflowProgressView _view;

        [NotNull]
        private readonly IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption> _notificationService;

        [NotNull]
        private readonly Subject<PhaseContinuationRequest> _subject;

        [CanBeNull]
        private PhaseContinuationRequest _request;

        [NotNull]
        private readonly System.IDisposable _subscription;

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription.Dispose();
            _subject.Dispose();
        }

        private void HandleRequest(PhaseContinuationRequest request)
        {
            // A newer request replaces one not yet answered, so only the latest gets a response.
            _request = request;
            _view.Show();
        }

        private void HandleRestart() => SubmitResponse(WorkflowProgressOption.Restart);

        private void HandleContinue() => SubmitResponse(WorkflowProgressOption.Continue);

        private void SubmitResponse(WorkflowProgressOption response)
        {
            // With no pending request, for example after a second click, nothing is submitted, but
            // the view is still hidden.
            if (_request != null)
            {
                _notificationService.SubmitResponse(_request, response);
            }

            _request = null;
            _view.Hide();
        }
    }
}
