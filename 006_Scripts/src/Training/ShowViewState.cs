/*
 * Shows a view on entry and reports itself completed at once; Exit does nothing, so the view stays
 * shown.
 */
using Zallabex.TrainingApp.UI;
using FrankenBit.Utilities;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    internal sealed class ShowViewState : IState
    {
        /// <summary>
        /// Fixed at true, so the state never has to wait.
        /// </summary>
        public bool Completed { get; } = true;
        
        [NotNull]
        private readonly IView _view;

        internal ShowViewState([NotNull] IView view)
        {
            _view = view;
        }
        
        public void Enter()
        {
            _view.Show();
        }

        public void Exit()
        {
        }

        public void Update(float deltaTime)
        {
        }
    }
}
