/*
 * A state that fades a view out and sets Completed once the fade observable ends; Exit disposes
 * the fade's subscription.
 */
using System;
using Zallabex.TrainingApp.UI;
using FrankenBit.Utilities;
using JetBrains.Annotations;
using UniRx;


namespace Zallabex.TrainingApp
{
    internal sealed class FadeOutViewState : IState
    {
        public bool Completed { get; private set; }

        [NotNull]
        private readonly IView _view;

        [CanBeNull]
        private IDisposable _subscription;

        internal FadeOutViewState([NotNull] IView view)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
        }

        public void Enter()
        {
            Completed = false;
            // Both the error and the completion callbacks set Completed, so a failed fade does not
            // leave the state waiting forever. Emitted values are ignored.
            _subscription = _view.FadeOut().Subscribe(_ => { }, _ => Completed = true, () => Completed = true);
        }

        public void Exit()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        public void Update(float deltaTime)
        {
        }
    }
}
