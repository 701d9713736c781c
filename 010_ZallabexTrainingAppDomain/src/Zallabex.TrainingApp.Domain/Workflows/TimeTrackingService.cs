/*
 * Measures the time spent in each workflow phase and persists it per workflow and phase. A phase
 * change stores the elapsed time of the phase being left. It then loads the time already stored
 * for the new phase and moves the start back by it, so tracking resumes where it stopped. Pauses
 * are subtracted, and a stopped flag lets each run be stored only once until it is restarted.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ITimeTrackingService" />
    public sealed class TimeTrackingService : ITimeTrackingService, IDisposable
    {
        private readonly ITimeTrackingRepository _repository;
        private float _pausedTime;
        private float _lastPause;
        private float _startTime;
        private bool _stopped;
        [CanBeNull] private WorkflowPhase _currentPhase;
        private IDisposable _subscription;
        private IDisposable _startSubscription;

        /// <inheritdoc />
        public TimeTrackingService([NotNull] ITimeTrackingRepository repository, [NotNull] ICurrentEntityProvider<WorkflowPhase> phaseService)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            phaseService.Changed += HandlePhaseChanges;
        }

        /// <inheritdoc />
        public float FinishTracking()
        {
            // Rounded to hundredths: a start of 70, a current time of 130 and 5 s paused give 55,
            // and 12.346 s would become 12.35.
            var result = Mathf.Round((Time.time - _startTime - _pausedTime) * 100) / 100;
            StoreTracking(result);
            return result;
        }
        
        /// <inheritdoc />
        public void Pause()
        {
            _lastPause = Time.time;
        }

        /// <inheritdoc />
        public void Resume()
        {
            // Pause and Resume must alternate. A Pause at 50 and a Resume at 58 add 8 s, and a
            // second Pause before Resume would move the pause start.
            _pausedTime += Time.time - _lastPause;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
            _startSubscription?.Dispose();
            _startSubscription = null;
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Zero is written only if the run was not already stored. The flag is cleared
            // afterwards so the new run can be stored later.
            StoreTracking(0f);
            _stopped = false;
            ResetPause();
            _startTime = Time.time;
        }

        private void ResetPause()
        {
            _lastPause = 0f;
            _pausedTime = 0f;
        }
        
        private void Stop()
        {
            var time = Time.time - _startTime - _pausedTime;
            StoreTracking(Mathf.Round(time * 100) / 100);
        }

        private void StoreTracking(float time)
        {
            if (_stopped)
            {
                return;
            }
            
            if (_currentPhase == null)
            {
                return;
            }
            
            _subscription?.Dispose();
            _subscription = _repository.Store(_currentPhase.Workflow.Key, _currentPhase.Key, time).ObserveOnMainThread().Subscribe();
            _stopped = true;
        }

        private void Start([NotNull] WorkflowPhase phase)
        {
            if (phase == null) throw new ArgumentNullException(nameof(phase));
            _stopped = false;
            
            _startSubscription?.Dispose();
            ResetPause();
            _startSubscription = _repository.Retrieve(phase.Workflow.Key, phase.Key).ObserveOnMainThread().Subscribe(ResetStartTimeWithDelta);
        }

        private void ResetStartTimeWithDelta(float time)
        {
            // A loaded time of 30 at Time.time 100 puts the start at 70, so the phase continues
            // counting from 30 s.
            _startTime = Time.time - time;
        }

        private void HandlePhaseChanges([CanBeNull] WorkflowPhase phase)
        {
            // Stop must run before the phase is replaced, because it stores under the phase being
            // left; with no previous phase, nothing is stored.
            Stop();
            _currentPhase = phase;
            if (phase != null)
            {
                Start(phase);
            }
        }
    }
}
