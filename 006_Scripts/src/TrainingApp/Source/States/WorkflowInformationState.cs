/*
 * Shows the workflow overview view while active and completes when that view raises Closed. The
 * Closed handler is attached once in the constructor and serves every later visit.
 */
namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI.Workflows;

    internal sealed class WorkflowInformationState : IState
    {
        private readonly IWorkflowOverviewView _view;

        internal WorkflowInformationState(IWorkflowOverviewView view)
        {
            _view = view;
            _view.Closed += HandleClose;
        }

        public bool Completed { get; private set; }

        #region Implementation of IState

        public void Enter()
        {
            // Cleared on every entry, because the handler only ever sets it to true.
            Completed = false;
            _view.Show();
        }

        public void Exit()
        {
            _view.Hide();
        }

        public void Update(float deltaTime)
        {
        }

        #endregion

        private void HandleClose()
        {
            Completed = true;
        }
    }
}
