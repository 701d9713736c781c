using JetBrains.Annotations;
using System;
using System.Linq;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Controls substep navigation behaviour.
    /// </summary>
    public sealed class WorkflowSubStepNavigationControlService : IWorkflowSubStepNavigationControlService , IWorkflowSubStepNavigationInformationService, IDisposable
    {
        /// <inheritdoc />
        public event Action CanNavigateChanged;
        
        /// <summary>
        /// Reference to the <see cref="IWorkflowSubStepService"/>.
        /// </summary>
        [NotNull]
        private readonly IWorkflowSubStepService _stepService;

        /// <summary>
        /// Entity selector for <see cref="WorkflowStep"/>.
        /// </summary>
        [NotNull]
        private readonly IEntitySelector<WorkflowStep> _stepSelector;
        
        /// <summary>
        /// Entity selector for <see cref="WorkflowSubStep"/>.
        /// </summary>
        [NotNull]
        private readonly IEntitySelector<WorkflowSubStep> _subStepSelector;
        
        /// <summary>
        /// Entity implemeting IContinuableWorkflowSubStepService.
        /// </summary>
        [NotNull]
        private readonly ContinuableWorkflowSubStepService _continuableWorkflowSubStepService;
        
        /// <summary>
        /// Entity selector for <see cref="WorkflowSubStepAddress"/>.
        /// </summary>
        [NotNull]
        private readonly IEntitySelector<WorkflowSubStepAddress> _subStepAddressSelector;

        /// <summary>
        /// Reference to the <see cref="ISubRepository{TInput,TOutput}"/>.
        /// </summary>
        [NotNull]
        private readonly ISubRepository<InstallableWorkflow,WorkflowPhase> _phaseRepository;

        /// <summary>
        /// Field holding the workflow phase
        /// </summary>
        [NotNull] 
        private readonly IEntitySelector<WorkflowPhase> _phaseSelector;
        
        /// <summary>
        /// Position within step collection.
        /// </summary>
        private int _stepPosition;

        /// <summary>
        /// Position within substep collection.
        /// </summary>
        private int _subPosition;

        // Phase position within workflow
        private static int _currentPhaseIndex;
        
        // Count of all workflow phases
        private static int _workflowPhaseCount;

        /// <summary>
        /// Subscription to substep position.
        /// </summary>
        private IDisposable _subscription;

        // Montior if next phase button should be enabled   
        private bool _nextPhaseButtonEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSubStepNavigationControlService" /> class.
        /// </summary>
        /// <param name="stepService">Reference to the <see cref="IWorkflowSubStepService"/>.</param>
        /// <param name="stepSelector">Entity selector for <see cref="WorkflowStep"/>.</param>
        /// <param name="subStepSelector">Entity selector for <see cref="WorkflowSubStep"/>.</param>
        /// <param name="continuableWorkflowSubStepService">Entity implemeting <see cref="IContinuableWorkflowSubStepService"/>.</param>
        /// <param name="subStepAddressSelector">Entity selector for <see cref="WorkflowSubStepAddress"/>.</param>
        /// <param name="phaseSelector">Entity selector for <see cref="WorkflowPhase"/>.</param>
        /// <param name="phaseRepository">Reference to the phase repository.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="stepService"/>, <paramref name="stepSelector"/>, <paramref name="subStepSelector" />, 
        /// <paramref name="continuableWorkflowSubStepService" />, or <paramref name="subStepAddressSelector" /> is <see langword="null"/>.
        /// </exception>
        public WorkflowSubStepNavigationControlService(
            [NotNull] IWorkflowSubStepService stepService,
            [NotNull] IEntitySelector<WorkflowStep> stepSelector,
            [NotNull] IEntitySelector<WorkflowSubStep> subStepSelector,
            [NotNull] ContinuableWorkflowSubStepService continuableWorkflowSubStepService,
            [NotNull] IEntitySelector<WorkflowSubStepAddress> subStepAddressSelector,
            ISubRepository<InstallableWorkflow,WorkflowPhase> phaseRepository,
            [NotNull] IEntitySelector<WorkflowPhase> phaseSelector
            )
        {
            _stepService = stepService??throw new ArgumentNullException(nameof(stepService));
            _stepSelector = stepSelector??throw new ArgumentNullException(nameof(stepSelector));
            _subStepSelector = subStepSelector??throw new ArgumentNullException(nameof(subStepSelector));
            _phaseRepository = phaseRepository??throw new ArgumentException(nameof(phaseRepository));
            _phaseSelector = phaseSelector ?? throw new ArgumentNullException(nameof(phaseSelector));
            _continuableWorkflowSubStepService = continuableWorkflowSubStepService??throw new ArgumentNullException(nameof(continuableWorkflowSubStepService));
            _subStepAddressSelector = subStepAddressSelector??throw new ArgumentNullException(nameof(subStepAddressSelector));

            // Positions are only set through ResetPosition, which runs when the substep service
            // reports a new step count. Until then both stay 0.
            stepService.StepCountChanged += ResetPosition;
        }
        /// <inheritdoc />
        public bool CanNavigateBack => _stepPosition > 0 || _subPosition > 0;

        /// <inheritdoc />
        public bool CanNavigateForward => !IsAtEnd;

        /// <inheritdoc />
        public bool IsAtEnd => _stepPosition == _stepService.StepCount - 1 && _subPosition == _stepService.GetSubStepCount(_stepPosition) - 1;

        /// <inheritdoc />
        public void NavigateBack()
        {
            // Note that phase and step order is opposite as when mouving back in substeps
            // When moving to previous step in workflow we swithc to previous phase
            if(!CanNavigateBack){
                // Reaching this branch means step and substep positions are both 0, so going back
                // can only mean the previous phase.
                var phase = _stepService.CurrentPhase;
                // Item1 is this phase's index among the workflow's phases and Item2 is their
                // count. At index 0 nothing comes earlier.
                if(GetCurrentWorkflowPhaseIndex(phase).Item1 == 0)
                {
                    throw new InvalidOperationException("Already at workflow phase start.");
                }
                else {
                    var previousPhase = GetNextWorkflowPhase(phase, -1);
                    // Step and substep positions are not changed here.
                    _phaseSelector.Select(previousPhase);
                }
            }
            else if (_subPosition > 0) {
                // Within a step, back moves one substep. At substep 0 it moves to the last substep
                // of the previous step.
                MoveToPreviousSubStep();
            } else {
                MoveToPreviousStep();
            }
            
            // Raised after every path that does not throw, phase switches included.
            OnCanNavigateChanged();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Null until the first step count change has requested a start position.
            _subscription?.Dispose();
        }

        /// <inheritdoc />
        public void NavigateForward()
        {
            // At the last substep of the last step, forward means the next phase, but only while
            // the button flag is set. Otherwise the call only raises CanNavigateChanged.
            if(!CanNavigateForward){
                if(_nextPhaseButtonEnabled){
                    var phase = _stepService.CurrentPhase;
                    var phaseIndex = GetCurrentWorkflowPhaseIndex(phase);
                   
                    // For example, with 4 phases index 3 is the last, and 3 == 4 - 1 throws.
                    if(phaseIndex.Item1 == phaseIndex.Item2 - 1)
                    {
                        throw new InvalidOperationException("Already at workflow phase end.");
                    }
                    else{
                        var nextPhase = GetNextWorkflowPhase(phase, +1);
                        //Disabling button until this substep has been completed
                        _nextPhaseButtonEnabled = false;
                        // The flag is cleared before selecting, so repeated forward calls at a
                        // phase end cannot skip several phases. MoveToNextStep and ApplyPosition
                        // set it again on reaching a last step.
                        _phaseSelector.Select(nextPhase);
                    }
                    
                }
            }else if (_subPosition < _stepService.GetSubStepCount(_stepPosition) - 1)
            {
                    // Not yet at the last substep of the current step, so stay within the step.
                    MoveToNextSubStep();
            }
            else
            {
                // At the last substep of a step that is not the last, move to the first substep of
                // the next step.
                MoveToNextStep();
            }

            OnCanNavigateChanged();
        }

        /// <summary>
        /// Moves to the next step.
        /// </summary>
        /// <exception cref="InvalidOperationException">Already at workflow phase end.</exception>
        private void MoveToNextStep()
        {
            // Matches IsAtEnd at step level. NavigateForward only gets here when a further step
            // exists.
            if(_stepPosition >= _stepService.StepCount - 1)
            {
                throw new InvalidOperationException();
            }

            _stepPosition ++;
            _subPosition = 0;
            
            
            // Note that we only offer to move forward in phases when we select the last substep within a step in a phase 
            if(_stepPosition == _stepService.StepCount - 1){
                // Sets again the flag that NavigateForward cleared on its last phase switch.
                _nextPhaseButtonEnabled = true;
            } 
            // SelectStep also selects the substep at _subPosition, here 0.
            SelectStep();
        }

        /// <summary>
        /// Moves to the next substep.
        /// </summary>
        private void MoveToNextSubStep()
        {
            // Callers ensure the step has a further substep, and there is no bound check here.
            _subPosition ++;
            SelectSubStep();
        }

        /// <summary>
        /// Moves to the previous step.
        /// </summary>
        /// <exception cref="InvalidOperationException">Already at workflow phase start.</exception>
        private void MoveToPreviousStep()
        {
            if(_stepPosition <= 0) 
            {
                throw new InvalidOperationException();
            }

            _stepPosition --;
            // Lands on the last substep of the previous step. For example, a step with 5 substeps
            // gives position 4.
            _subPosition = _stepService.GetSubStepCount(_stepPosition) - 1;
            SelectStep();
            SelectSubStep();
        }

        /// <summary>
        /// Moves to the previous substep of substep.
        /// </summary>
        private void MoveToPreviousSubStep()
        {   _subPosition --;
            // Callers only come here with _subPosition above 0, so the result is at least 0.
            SelectSubStep();
        }

        /// <summary>
        /// Resets current position for the current step.
        /// </summary>
        private void ResetPosition()
        {
            // An earlier position request is dropped so that a late result for an old step list
            // cannot overwrite the new one.
            _subscription?.Dispose();
            // The start position comes from _continuableWorkflowSubStepService and is not assumed
            // to be step 0, substep 0.
            _subscription = _continuableWorkflowSubStepService.GetStartPosition()
                .Subscribe(ApplyPosition);
        }

        /// <summary>
        /// Applies the positions.
        /// </summary>
        /// <param name="position">Current position.</param>
        private void ApplyPosition(PhasePosition position)
        {
            
            // Positions are taken as given, not clamped. Out-of-range values make GetStep return
            // null.
            _stepPosition = position.Step;         
            _subPosition = position.SubStep;          
            // The flag is set only when the start position lies on the last step. For example,
            // with 3 steps only step 2 sets it.
            _nextPhaseButtonEnabled = _stepPosition == _stepService.StepCount - 1;
            // SelectStep selects both the step and the substep.
            SelectStep();
            OnCanNavigateChanged();
        }

        /// <summary>
        /// Handles change of either <see cref="CanNavigateBack"/> or <see cref="CanNavigateForward"/>.
        /// </summary>
        private void OnCanNavigateChanged()
        {
            CanNavigateChanged?.Invoke();
        }

        /// <summary>
        /// Selects the step.
        /// </summary>
        private void SelectStep()
        {
            _stepSelector.Select(_stepService.GetStep(_stepPosition));
            SelectSubStep();
        }

        /// <summary>
        /// Selects the substep.
        /// </summary>
        private void SelectSubStep()
        {
            // The address may be null, in which case both the address and substep selectors
            // receive null.
            var step=_continuableWorkflowSubStepService.SelectSubStep(_stepPosition,_subPosition);
            _subStepAddressSelector.Select(step);
            _subStepSelector.Select(step?.SubStep);
        }

        // position of the current phase within workflow phase index
        // Method that calculates the new phase when updating workflow pphase
        private WorkflowPhase GetNextWorkflowPhase(WorkflowPhase phase, int movePhase)
        {
            var phaseIndex = GetCurrentWorkflowPhaseIndex(phase);
            // movePhase is +1 or -1. For example, index 2 of 4 gives 1 with -1 and 3 with +1.
            // Anything outside 0..count-1 yields null.
            int Newindex = phaseIndex.Item1 + movePhase;
            if(Newindex < 0 || Newindex >= phaseIndex.Item2){
                return null;
            }
            else
            {
                // _workflowPhases was just reloaded by GetCurrentWorkflowPhaseIndex, so the index
                // and the array match.
                return _workflowPhases[Newindex];
            }
        }
      
        //Method that return the index of the current workflow
        private Tuple<int,int> GetCurrentWorkflowPhaseIndex(WorkflowPhase phase)
        {
            // Wait blocks the calling thread until the repository sequence completes. ToArray
            // keeps the phases in emission order.
            _workflowPhases = _phaseRepository
                .GetAll(phase.Workflow)
                .ToArray()
                .Wait();
            var count = _workflowPhases.Length;
            // Phases are matched by WorkflowPhaseIndex, not by reference. Returns -1 when no phase
            // has that index.
            int index = Array.FindIndex<WorkflowPhase>(_workflowPhases, x => x.WorkflowPhaseIndex == phase.WorkflowPhaseIndex );
            return new Tuple<int,int>(index, count);
        }

        private WorkflowPhase[] _workflowPhases;

        public bool IsLastPhase(){
            var currentPhase = _stepService.CurrentPhase;
            var workflowPhases = _phaseRepository
                .GetAll(currentPhase.Workflow)
                .ToArray()
                .Wait();

            // The last phase is the last one the repository emits, matched by key with ordinal,
            // case-sensitive comparison.
            return workflowPhases[workflowPhases.Length-1].Key == currentPhase.Key;
        }
    }
}
