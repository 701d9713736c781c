using FrankenBit.Utilities;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.TechnicianTraining
{
    /// <summary>
    /// A class that represents the state of MachineSelectionView in the state-machine. 
    /// </summary>
    public sealed class TechnicianTrainingSelectionState : IState
    {

        /// <summary>
        /// The <see cref="ITechnicianTrainingSelectionView"/> instance used in this state.
        /// </summary>
        [NotNull]
        private readonly ITechnicianTrainingSelectionView _view;

        /// <summary>
        /// Indicates if a technician training operation happened.
        /// </summary>
        [NotNull]
        public bool TechnicianTrainingSimulationSelected;

        /// <summary>
        /// Constructs an instance of the class TechnicianTrainingSelectionView.
        /// </summary>
        /// <param name="view">The MachineSelectionView instance used in this state.</param>
        internal TechnicianTrainingSelectionState([NotNull]ITechnicianTrainingSelectionView view)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            // This state completes only through this event. The presenter raises it after the
            // launched simulator process emits.
            _view.TechnicianTrainingSimulatorExecutbaleClosed += HandleOperationOnTechnicianTrainingExeClosing;

        }

        /// <summary>
        /// Indicates whether this state is completed.
        /// </summary>
        public bool Completed => TechnicianTrainingSimulationSelected;

        /// <summary>
        /// Invoked when this state is entered.
        /// </summary>
        public void Enter()
        {
            // The flag is cleared on every entry so that a completion from an earlier visit does
            // not finish this visit immediately.
            TechnicianTrainingSimulationSelected = false;
            _view.FadeIn();
            _view.ShowSelection();
        }

        /// <summary>
        /// Invoked when this state is exited.
        /// </summary>
        public void Exit()
        {
            _view.FadeOut();
        }

        /// <summary>
        /// Not in use.  
        /// </summary>
        public void Update(float deltaTime)
        {
            // Not in use
        }

        /// <summary>
        /// Invokes the method to handle operation required on closing of teachnician training executable, when the event is raised.
        /// </summary>
        public void HandleOperationOnTechnicianTrainingExeClosing()
        {
            // Setting this makes Completed true, which lets the state machine move on from this
            // state.
            TechnicianTrainingSimulationSelected = true;
        }
    }
}
