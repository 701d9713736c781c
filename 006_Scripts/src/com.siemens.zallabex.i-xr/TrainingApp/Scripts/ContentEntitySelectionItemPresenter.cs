using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a presenter for an <see cref="IContentEntitySelectionItemView" />.
    /// </summary>
    internal sealed class ContentEntitySelectionItemPresenter<T> : IDisposable where T : class, IContentEntity
    {
        /// <summary>
        ///     The entity which will be displayed by the view.
        /// </summary>
        [NotNull] private readonly T _entity;

        /// <summary>
        ///     The instance responsible for handling entity selection.
        /// </summary>
        [NotNull] private readonly IEntitySelector<T> _entitySelector;

        /// <summary>
        ///     The disposable which is reponsible for subscriptions.
        /// </summary>
        [NotNull] private readonly IDisposable _subscription;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ContentEntitySelectionItemPresenter{T}" /> class.
        /// </summary>
        /// <param name="entity">The entity to be represented.</param>
        /// <param name="view">The view to be controlled.</param>
        /// <param name="entitySelector">The entity selector to be used.</param>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        internal ContentEntitySelectionItemPresenter(
            [NotNull] T entity,
            [NotNull] IContentEntitySelectionItemView view,
            [NotNull] IEntitySelector<T> entitySelector)
        {
            // All arguments are checked before the view is touched, so a failed construction
            // leaves the view unchanged.
            if (view is null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            _entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _entitySelector = entitySelector ?? throw new ArgumentNullException(nameof(entitySelector));
            view.SetARSupport(entity.ARSupport);
            view.SetDescription(entity.Description);
            view.SetTitle(entity.Title);
            // Launch requests from the view are routed to the entity selector through this
            // handler.
            view.LaunchRequested += this.HandleLaunchRequested;
            // Thumbnail values are delivered on the main thread because the view writes to Unity
            // objects. The subscription lives until Dispose.
            _subscription = entity.Thumbnail.ObserveOnMainThread().Subscribe(view.SetThumbnail);
            
            // Only workflow phases get a completion state, and it is read once here. Other entity
            // types keep whatever badge state the view already has.
            if (_entity is WorkflowPhase)
            {
                var phase = _entity as WorkflowPhase;
                var _isCompleted = WorkflowCompletionTest.Instance._WorkflowCompletion.IsWorkflowPhaseCompleted(phase.Workflow.Key, phase.Key);
                view.SetCompletion(_isCompleted);
            }
        }

        /// <summary>
        ///     Disposes all disposables.
        /// </summary>
        public void Dispose()
        {
            _subscription.Dispose();
        }

        /// <summary>
        ///     Handles user requests for entity creation.
        /// </summary>
        private void HandleLaunchRequested()
        {
            // The selector runs before the current workflow and phase keys are recorded, so its
            // handlers see the keys of the previous launch.
            _entitySelector.Select(_entity);

            if (_entity is WorkflowPhase)
            {
                var phase = _entity as WorkflowPhase;
                // Stores the keys of the launched phase so that completion can be tracked against
                // them.
                WorkflowCompletionTest.Instance._WorkflowCompletion.CurrentWorkflow = phase.Workflow.Key;
                WorkflowCompletionTest.Instance._WorkflowCompletion.CurrentPhase = phase.Key;
            }
        }
    }
}
