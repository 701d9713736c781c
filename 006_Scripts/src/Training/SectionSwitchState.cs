/*
 * Fades a section switch view in on entry and reports Completed once the fade-in sequence
 * finishes. On exit it cancels any fade-in still running, clears Completed and starts the
 * fade-out.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI;
using FrankenBit.Utilities;
using JetBrains.Annotations;
using UniRx;


namespace Zallabex.TrainingApp
{
    internal sealed class SectionSwitchState : IDisposable, IState
    {
        public bool Completed { get; private set; }

        [NotNull]
        private readonly SectionSwitchView _view;
        
        [CanBeNull]
        private IDisposable _subscription;
        
        internal SectionSwitchState([NotNull] SectionSwitchView view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            _view = view;
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        public void Enter()
        {
            _subscription = _view.FadeIn().DoOnCompleted(() => {Completed = true;}).Subscribe();
        }

        public void Exit()
        {
            // Disposing first stops an unfinished fade-in, so its completion cannot set Completed
            // after exit.
            _subscription?.Dispose();
            _subscription = null;
            
            Completed = false;         
            _view.FadeOut();
        }

        public void Update(float deltaTime)
        {
        }
    }
}
