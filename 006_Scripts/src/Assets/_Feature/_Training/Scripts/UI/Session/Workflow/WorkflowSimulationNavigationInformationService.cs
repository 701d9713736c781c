/*
 * Decides whether forward navigation is allowed while a sub-step needs a simulated axis to reach
 * its target. Each sub-step pushed by the injected observable sets whether a target matters, which
 * is true only for Simulation interaction. It then samples the state provider and raises
 * CanNavigateChanged. While a target matters, Update polls the provider every frame and raises the
 * event whenever the state differs. Initialize must run before Awake subscribes, and OnDestroy
 * disposes that subscription.
 */
using System;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
	public sealed class WorkflowSimulationNavigationInformationService : MonoBehaviour, IDisposable, IWorkflowSubStepNavigationInformationService
    {
		private IDisposable _subscription;
        /// <summary>
        /// Holds the enum's default value until the first sample, and after that the last value
        /// sampled.
        /// </summary>
        private AxisTargetState _currentState;
        private bool _hasTargetPosition;
        private IAxisTargetStateProvider _stateProvider;
        private IObservable<WorkflowSubStep> _subStepProvider;
        private IWorkflowSubStepNavigationInformationService _infoService;
		
		public event Action CanNavigateChanged;

		public bool CanNavigateBack => true;

        /// <summary>
        /// With no target this is true. With a target and NotReached it is false, and with any
        /// other state it is true again. For example, once the provider reports a value other than
        /// NotReached, the next Update flips this to true and raises the event.
        /// </summary>
        public bool CanNavigateForward => !_hasTargetPosition || _currentState != AxisTargetState.NotReached;

        public bool IsAtEnd => _infoService.IsAtEnd;

		internal bool HasTargetPosition => _hasTargetPosition;

        public void Dispose()
        {
            _subscription.Dispose();
        }

        [Inject]
        public void Initialize(
            [NotNull] IAxisTargetStateProvider stateProvider,
            [NotNull] IObservable<WorkflowSubStep> subStepProvider,
            [NotNull] IWorkflowSubStepNavigationInformationService infoService)
        {
            _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));
            _subStepProvider = subStepProvider ?? throw new ArgumentNullException(nameof(subStepProvider));
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }

        private void Awake()
        {
            _subscription = _subStepProvider.Subscribe(HandleSubStepChange);
        }

        private void HandleSubStepChange([CanBeNull] WorkflowSubStep subStep)
        {
            // A null sub-step counts as having no target.
            _hasTargetPosition = subStep?.Interaction == WorkflowInteraction.Simulation;

            SetCurrentState(_stateProvider.TargetState);

            // Raised on every sub-step change, even when the state did not change, so listeners
            // re-read after each step. SetCurrentState may already have raised it once.
            OnCanNavigateChanged();
        }

        private bool IsDifferentState(AxisTargetState state)
        {
            return !Equals(state, _currentState);
        }

        private void OnCanNavigateChanged()
        {
            CanNavigateChanged?.Invoke();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        private void SetCurrentState(AxisTargetState targetState)
        {
            if (!IsDifferentState(targetState))
            {
                return;
            }

            _currentState = targetState;

            OnCanNavigateChanged();
        }

        private void Update()
        {
            // Polling stops outside simulation sub-steps, and _currentState keeps its last sampled
            // value.
            if (_hasTargetPosition)
            {
                UpdateCurrentState();
            }
        }

        private void UpdateCurrentState()
        {
            SetCurrentState(_stateProvider.TargetState);
        }
    }
}
