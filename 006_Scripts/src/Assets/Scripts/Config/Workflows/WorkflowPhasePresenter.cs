/*
 * Shows each sub-step from a stream in the layout its Layout key names. After Initialize
 * subscribes on the main thread, each sub-step selects a layout from the repository; the previous
 * layout is hidden when it differs, and the chosen layout displays the sub-step, fading in only
 * when the layout changed.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Workflows;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A presenter for <see cref="IWorkflowPhaseView"/> instances that switches between
    /// <see cref="IWorkflowLayout"/> instances.
    /// </summary>
    internal sealed class WorkflowPhasePresenter : IDisposable
    {
        [NotNull]
        readonly IWorkflowLayoutRepository _layoutRepository;

        [NotNull]
        readonly IObservable<WorkflowSubStep> _subSteps;

        [CanBeNull]
        IWorkflowLayout? _currentLayout;

        [CanBeNull]
        IDisposable? _subscription;

        internal WorkflowPhasePresenter(
            [NotNull] IWorkflowLayoutRepository layoutRepository,
            [NotNull] IObservable<WorkflowSubStep> subSteps)
        {
            _layoutRepository = layoutRepository ?? throw new ArgumentNullException(nameof(layoutRepository));
            _subSteps = subSteps ?? throw new ArgumentNullException(nameof(subSteps));
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        public void Initialize()
        {
            _subscription = _subSteps.ObserveOnMainThread() //
                .Subscribe(HandleSubStepChange);
        }

        void HandleSubStepChange([CanBeNull] WorkflowSubStep? subStep)
        {
            var layoutKey = subStep?.Layout;

            // A null sub-step or null Layout key yields no layout, which hides the current one and
            // displays nothing.
            var layout = layoutKey is not null //
                ? _layoutRepository.SelectLayout(layoutKey)
                : null;

            // Must be computed before SwitchLayout replaces _currentLayout; two sub-steps in a row
            // on the same layout show the second without a fade.
            var sameLayout = ReferenceEquals(_currentLayout, layout);

            SwitchLayout(layout);

            if (layout is not null)
                layout.Display(subStep, !sameLayout);
        }

        void SwitchLayout([CanBeNull] IWorkflowLayout? layout)
        {
            if (ReferenceEquals(layout, _currentLayout))
                return;

            _currentLayout?.Hide();
            _currentLayout = layout;
        }
    }
}
