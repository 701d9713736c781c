/*
 * Asks the session provider to restore an earlier session and reports Completed once the restore
 * observable finishes, whether it succeeds or fails; emitted sessions are only logged.
 */
using System;
using Zallabex.TrainingApp.Domain;
using FrankenBit.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;


namespace Zallabex.TrainingApp
{
    internal sealed class RestoreSessionState : IState, IDisposable
    {
        public bool Completed { get; private set; }
        
        [NotNull]
        private readonly ISessionProvider _sessionProvider;

        [CanBeNull]
        private IDisposable _subscription;
        
        internal RestoreSessionState([NotNull] ISessionProvider sessionProvider)
        {
            _sessionProvider = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
        }

        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        public void Enter()
        {
            // Cleared on each entry so that a state entered again after an earlier run waits for
            // the new restore instead of reporting the old result.
            Completed = false;
            _subscription = _sessionProvider.RestoreSession().Subscribe(session =>
            {
                Debug.Log(session);
            }, HandleError, HandleCompletion);
        }

        public void Exit()
        {
            _subscription = null;
        }

        public void Update(float deltaTime)
        {
        }
        
        private void HandleCompletion()
        {
            Completed = true;
        }
        
        private void HandleError([NotNull] Exception error)
        {
            Debug.LogWarning(error);
            // An error also counts as completion, so a failed restore still lets the caller move
            // on; the warning log is the only trace of the failure.
            Completed = true;
        }
    }
}
