/*
 * Fills a workflow selection view from a repository each time the view is shown. The constructor
 * hooks the view's Showing event. Each showing clears the list, shows a loading indicator and
 * streams every workflow from the repository into the view, then hides the indicator when the
 * stream completes.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Presenter for the workflow selection view.
    /// </summary>
    public sealed class WorkflowSelectionPresenter : IDisposable
    {
        [NotNull]
        private readonly IRepository<InstallableWorkflow> _repository;

        [NotNull]
        private readonly IEntityLoadingSelectionView<InstallableWorkflow> _view;

        [CanBeNull]
        private System.IDisposable _subscription;

        internal WorkflowSelectionPresenter(
            [NotNull] IEntityLoadingSelectionView<InstallableWorkflow> view,
            [NotNull] IRepository<InstallableWorkflow> repository)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.Showing += HandleShowing;

            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        private void HandleShowing()
        {
            // Ends any load still running from an earlier showing, so its items are not added
            // after the list is cleared.
            _subscription?.Dispose();
            _view.Clear();
            _view.SetLoadingVisible(true);
            // ObserveOnMainThread delivers each item and the completion on Unity's main thread,
            // where the view is updated.
            _subscription = _repository.GetAll().ObserveOnMainThread()
                .Subscribe(IterateWorkflows, OnCompleted);
        }

        private void IterateWorkflows([NotNull] InstallableWorkflow workflow) => _view.Add(workflow);

        private void OnCompleted() => _view.SetLoadingVisible(false);
    }
}
