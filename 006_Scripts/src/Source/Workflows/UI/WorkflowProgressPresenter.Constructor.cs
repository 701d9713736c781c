/*
 * Connects the workflow progress presenter to its view and notification service. Continuation
 * requests from the service are relayed through a subject to HandleRequest, and the view's restart
 * and continue events reach their own handlers.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed partial class WorkflowProgressPresenter
    {
        public WorkflowProgressPresenter(
            [NotNull] IWorkflowProgressView view,
            [NotNull] IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption> notificationService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _subject = new Subject<PhaseContinuationRequest>();
            // This subscription is made before the service's event is hooked below, because a
            // Subject drops values that arrive while it has no observer. ObserveOnMainThread moves
            // each request onto Unity's main thread.
            _subscription = _subject.ObserveOnMainThread().Subscribe(HandleRequest);
            notificationService.ResponseRequested += _subject.OnNext;
            view.RestartProgress += HandleRestart;
            view.ContinueProgress += HandleContinue;
        }
    }
}
