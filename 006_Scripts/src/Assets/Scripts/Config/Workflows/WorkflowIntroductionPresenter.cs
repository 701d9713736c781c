/*
 * Keeps an introduction view in step with the workflow service's current workflow. Initialize
 * subscribes to the service's Changed event and pushes the current workflow at once. Every change
 * ends the previous thumbnail and duration subscriptions before writing title and description and
 * subscribing to the new workflow's thumbnail and estimated duration. Dispose unhooks the event
 * and ends both subscriptions.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A presenter for <see cref="IWorkflowIntroductionView"/> instances.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed partial class WorkflowIntroductionPresenter : IDisposable
    {
        [NotNull]
        readonly WorkflowIntroductionService _service;

        [NotNull]
        readonly ITimeEstimationService<InstallableWorkflow> _durationService;

        [NotNull]
        readonly IWorkflowIntroductionView _view;

        [CanBeNull]
        IDisposable? _subscription;

        IDisposable? _durationSubscription;

        public void Dispose()
        {
            _service.Changed -= HandleWorkflowChange;
            _subscription?.Dispose();
            _durationSubscription?.Dispose();
        }

        public void Initialize()
        {
            _service.Changed += HandleWorkflowChange;
            HandleWorkflowChange(_service.Current);
        }

        void HandleWorkflowChange([CanBeNull] InstallableWorkflow? workflow)
        {
            // Ending the old streams first stops a late thumbnail or duration of the previous
            // workflow from overwriting the new one.
            _subscription?.Dispose();
            _subscription = null;

            _durationSubscription?.Dispose();
            _durationSubscription = null;

            if (workflow is null)
                return;

            _view.SetTitle(workflow.Title);

            _view.SetDescription(workflow.Description);

            // The thumbnail is delivered on the main thread because the view passes it to Unity UI
            // objects.
            _subscription = workflow.Thumbnail //
                .ObserveOnMainThread() //
                .Subscribe(_view.SetThumbnail);

            _durationSubscription = _durationService.GetDuration(workflow)
                .Subscribe(_view.SetEstimatedDuration);
        }
    }
}
