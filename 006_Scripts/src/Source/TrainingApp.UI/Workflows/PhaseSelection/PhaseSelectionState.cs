/*
 * State machine step for the phase overview screen: it shows the view on entry, hides it on exit,
 * and moves between an idle sub-state and the workflow information sub-state. A flag set by the
 * service's InformationRequested event opens the information state, and returning from it clears
 * the flag. The machine leaves once the service has a current phase, and back-navigation events
 * only record NavigateBack for the owner to read.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal sealed class PhaseSelectionState : MachineStateBase
    {
        [NotNull] private readonly IPhaseSelectionView _view;
        [NotNull] private readonly PhaseOverviewService _service;

        internal PhaseSelectionState(
            [NotNull] IPhaseSelectionView view,
            [NotNull] PhaseOverviewService service,
            [NotNull] WorkflowInformationState information,
            [NotNull] IBackNavigationNotificationService backNavigation)
        {
            if (backNavigation == null)
            {
                throw new ArgumentNullException(nameof(backNavigation));
            }

            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _service = service ?? throw new ArgumentNullException(nameof(service));

            var showInformation = false;
            service.InformationRequested += () => { showInformation = true; };

            AddTransition<IState, IState>(DefaultState.Enter, IdleState.Instance);
            AddTransition<IState, WorkflowInformationState>(IdleState.Instance, information).When(_ => showInformation);
            AddTransition<WorkflowInformationState, IState>(information, IdleState.Instance).OnTransition((_, __) => showInformation = false);
            AddTransition<IState, IState>(IdleState.Instance, DefaultState.Exit).When(_ => service.Current != null);

            backNavigation.NavigatingBack += HandleBackNavigation;
        }

        /// <summary>
        /// Set by the back-navigation event and reset on every entry; it does not trigger a
        /// transition by itself.
        /// </summary>
        internal bool NavigateBack { get; private set; }

        // OVERRIDDEN METHODS

        protected override void OnEnter()
        {
            NavigateBack = false;
            // Clearing the selection keeps the exit transition, which waits for a non-null
            // Current, from firing right after entry.
            _service.Select(null);
            _view.FadeIn();
        }

        protected override void OnExit()
        {
            _view.FadeOut();
        }

        private void HandleBackNavigation()
        {
            NavigateBack = true;
        }
    }
}
