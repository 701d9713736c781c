/*
 * Base components for devices whose axes move either by manual input or by automated clips that
 * bring them to a system position. The non-generic base holds a movement lock. While the lock is
 * set, Update only feeds it whether manual input or a playing sequence is present. Once that
 * interaction has lasted past the serialized delay, the lock opens, and each frame then applies
 * manual axis input until all axes stop and it relocks. The generic subclass maps each position to
 * a clip from CreateAutomatedSequences in Initialize, which must run before any
 * PlayAutomatedSequence because clips start through the stored ClipScheduler.
 */
using Zallabex.Common;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  internal abstract class AnimatedAxesDevice : MonoBehaviour
  {
    [SerializeField] MovementLock _lock = new MovementLock();

    [Serializable]
    private sealed class MovementLock
    {
      /// <summary>
      /// Starts locked, so no manual movement is applied before the first unlock delay has passed.
      /// </summary>
      [ReadOnly, ShowInInspector]
      internal bool Locked { get; private set; } = true;

      [SerializeField] float _unlockDelay;

      float _unlockTime;
      bool _unlocking;

      internal void Lock()
      {
        // With a delay of zero, at most Epsilon, Lock leaves the device unlocked, so locking only
        // takes effect when a delay is configured.
        Locked = _unlockDelay > Mathf.Epsilon;
      }

      internal void LockAndFreeze()
      {
        Lock();
        // Unlike Lock, this also clears the timer. After a plain Lock the timer can still be armed
        // and past the delay, so the next interacting frame unlocks at once; here the full delay
        // must pass again.
        _unlocking = false;
        _unlockTime = 0f;
      }

      internal void UnlockMovement(bool hasInteraction)
      {
        // Any call without interaction disarms the timer, so the interaction must be continuous
        // for the whole delay.
        if (!hasInteraction || !Locked)
        {
          _unlocking = false;

          return;
        }

        _unlockTime += Time.deltaTime;

        if (_unlocking && _unlockTime > _unlockDelay)
        {
          Locked = false;

          return;
        }

        // The first interacting call only arms the timer at zero. With a 0.25 s delay and 0.1 s
        // frames, the sums are 0.1, 0.2 and then 0.3, so the fourth call unlocks.
        if (!_unlocking)
        {
          _unlocking = true;
          _unlockTime = 0f;
        }
      }
    }

    protected bool MovementLocked => _lock.Locked;

    public void ResetPosition() => OnResetPosition();

    protected void LockAndFreezeMovement() => _lock.LockAndFreeze();

    protected void LockMovement() => _lock.Lock();

    protected virtual void OnResetPosition()
    {
    }

    protected void UnlockMovement(bool hasInteraction) => _lock.UnlockMovement(hasInteraction);
  }

  internal abstract class AnimatedAxesDevice<TSystemPosition> : AnimatedAxesDevice where TSystemPosition : Enum
  {
    internal abstract bool AllAxesStopped { get; }

    protected abstract bool HasManualInput { get; }

    /// <summary>
    /// Resembles Velyx 'System In Motion' logic
    /// </summary>
    internal bool IsInterrupted { get; private set; }

    /// <summary>
    /// Filled only in Initialize. A position without an entry makes PlayAutomatedSequence log a
    /// warning and raise ClipCompleted straight away.
    /// </summary>
    readonly Dictionary<TSystemPosition, IClip> _sequenceClips =
        new Dictionary<TSystemPosition, IClip>();

    [ShowInInspector, ReadOnly]
    internal bool IsPlayingAutomatedSequence { get; private set; }

    [CanBeNull] IClip _currentClip;
    ClipScheduler _scheduler;

    [ShowInInspector, ReadOnly]
    internal TSystemPosition TargetSystemPosition { get; private set; }

    internal event Action ClipCompleted;

    protected abstract bool CanPlaySequenceInCurrentState(TSystemPosition sequence);

    [ItemNotNull, NotNull]
    protected abstract IEnumerable<SystemPositionSequence<TSystemPosition>> CreateAutomatedSequences();

    /// <remarks>
    /// Used so it can be easily customized if some axes have different input directions
    /// </remarks>
    protected abstract void SetAxesInput();

    internal void Initialize([NotNull] ClipScheduler scheduler)
    {
      _scheduler = scheduler;

      foreach (var seq in CreateAutomatedSequences())
      {
        var clip = seq.Clip;
        clip.OnClipCompleted += OnCompletedCurrentSequence;
        clip.OnClipStopped += OnStoppedCurrentSequence;

        _sequenceClips[seq.SystemPosition] = clip;
      }

      OnInitialize();
    }

    internal void InterruptSequence([NotNull] IEnumerator interruption)
    {
      // StartCoroutine runs the interruption up to its first yield right away, which pauses the
      // current clip.
      SetAutomatedSequenceSpeed(0f);
      StartCoroutine(InterruptCoroutine(interruption));
    }

    internal void PlayAutomatedSequence(TSystemPosition sequence)
    {
      // A request for the position already playing is ignored, so no extra ClipCompleted is
      // raised.
      if (IsPlayingAutomatedSequence && sequence.Equals(TargetSystemPosition))
      {
        return;
      }

      // A refused sequence still raises ClipCompleted, so listeners see the request end without
      // movement.
      if (!CanPlaySequenceInCurrentState(sequence))
      {
        ClipCompleted?.Invoke();

        return;
      }

      // Only a clip for a different target is stopped. A paused clip for the same target stays
      // active, and PlayClip continues it.
      if (!sequence.Equals(TargetSystemPosition) && _currentClip != null && _currentClip.IsActive)
      {
        LogState("STOP", "[other]");
        _currentClip?.Stop();
      }

      // The target changes even when no clip exists for it.
      TargetSystemPosition = sequence;

      if (GetAutomatedSequenceClip(sequence) is {} clip)
      {
        PlayClip(clip);
      }
      else
      {
        ClipCompleted?.Invoke();
      }
    }

    internal void SetAutomatedSequenceSpeed(float speed)
    {
      _currentClip?.SetSpeed(speed);
    }

    internal void StopAutomatedSequence()
    {
      if (!IsPlayingAutomatedSequence)
      {
        return;
      }

      LogState("PAUSE");
      _currentClip?.Pause();
      IsPlayingAutomatedSequence = false;
      // Resets the unlock timer, so manual control needs the full delay again after a stop.
      LockAndFreezeMovement();
    }

    /// <remarks>
    /// Called when entire sequence is finished. For sequences with multiple stages, see
    /// <see cref="ISequenceCompletedHandler"/>.
    /// </remarks>
    protected virtual void OnCompletedCurrentSequence()
    {
      IsPlayingAutomatedSequence = false;
      LogState("FINISHED");
      ClipCompleted?.Invoke();
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnStoppedCurrentSequence()
    {
    }

    protected virtual void Update()
    {
      if (MovementLocked)
      {
        // A playing sequence counts as interaction too, so automated moves also open the lock.
        UnlockMovement(HasManualInput || IsPlayingAutomatedSequence);
      }
      else
      {
        UpdateManualMovement();
        CheckLockOnHalt();
      }

      if (IsInterrupted)
      {
        UpdateOnInterrupt();
      }
    }

    protected virtual void UpdateOnInterrupt()
    {
    }

    void CheckLockOnHalt()
    {
      if (AllAxesStopped)
      {
        LockMovement();
      }
    }

    [CanBeNull]
    IClip GetAutomatedSequenceClip([NotNull] TSystemPosition sequence)
    {
      if (_sequenceClips.TryGetValue(sequence, out var clip))
      {
        return clip;
      }

      Log.Warning($"No automated movement clip for sequence '{sequence}'.");

      return null;
    }

    IEnumerator InterruptCoroutine(IEnumerator interruption)
    {
      IsInterrupted = true;
      _currentClip?.Pause();

      yield return interruption;

      // A sequence stopped during the interruption stays paused.
      if (IsPlayingAutomatedSequence)
      {
        _currentClip?.Continue();
      }

      IsInterrupted = false;
    }

    /// <remarks>
    /// Used during development for debugging
    /// </remarks>
    void LogState([NotNull] string state, [CanBeNull] string hint = null)
    {
    }

    void PlayClip([NotNull] IClip clip)
    {
      _currentClip = clip;
      IsPlayingAutomatedSequence = true;

      // Used to continue IO mechanism when velyx system already has x-ray running.
      if (clip.IsActive)
      {
        clip.Continue();
        LogState("CONTINUE");
      }
      else
      {
        LogState("START");
        _scheduler.Schedule(clip);
      }
    }

    void UpdateManualMovement()
    {
      if (IsPlayingAutomatedSequence || IsInterrupted)
      {
        return;
      }

      // Manual input stops a clip that is still active, for example one paused by
      // StopAutomatedSequence. A later request for that same position then starts the clip anew.
      if (HasManualInput && _currentClip != null && _currentClip.IsActive)
      {
        LogState("STOP", "[input]");
        _currentClip?.Stop();
      }

      SetAxesInput();
    }
  }
}
