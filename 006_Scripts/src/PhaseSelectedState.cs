/*
 * State for a selected workflow phase: entering fades the view in and idles until a back
 * navigation is signalled; the state then exits, fading the view out and clearing the phase
 * selection.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	internal sealed class PhaseSelectedState : MachineStateBase
	{
		[NotNull]
		private readonly IEntitySelector<WorkflowPhase> _phaseSelector;
		
		[NotNull]
		private readonly IView _view;

		private bool _navigateBack;

		internal PhaseSelectedState([NotNull] IView view, [NotNull] IBackNavigationNotificationService backNavigation, [NotNull] IEntitySelector<WorkflowPhase> phaseSelector)
		{
			if (backNavigation == null) { throw new ArgumentNullException(nameof(backNavigation)); }
			
			_view = view ?? throw new ArgumentNullException(nameof(view));
			_phaseSelector = phaseSelector;
			
			backNavigation.NavigatingBack += HandleBackNavigation;
			
			AddTransition(DefaultState.Enter, IdleState.Instance);
			AddTransition(IdleState.Instance, DefaultState.Exit).When(s => _navigateBack);
		}

		protected override void OnEnter()
		{
			_view.FadeIn();
			// Reset on every entry, so a back press from an earlier visit does not end this one
			// immediately.
			_navigateBack = false;
		}

		protected override void OnExit()
		{
			_view.FadeOut();
			// Selecting null clears the current phase.
			_phaseSelector.Select(null);
		}

		private void HandleBackNavigation()
		{
			_navigateBack = true;
		}
	}
}
