using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Simulation
{
  /// <remarks>
  /// Not a hard rule, but usually the class dealing with movements only targets a single clip type. For multiple
  /// ones you'll want to divide the related animation in sequences. These sequences are usually placed in an
  /// dictionary like
  /// <code>
  /// readonly Dictionary&lt;SomeSystemPosition, IClip&gt; _sequenceMap =
  ///     new Dictionary&lt;SomeSystemPosition, IClip&gt;();
  /// </code>
  /// and then divided in armies of clips and binded by enum using
  /// <see cref="SystemPositionSequence{TSystemPosition}"/>.
  /// </remarks>
  internal abstract class ClipBase : IClip
  {
    public event Action OnClipCompleted;
    public event Action OnClipPaused;
    public event Action OnClipStopped;

    /// <summary>
    /// Speed is the last SetSpeed value times SpeedFactor. For example, factor 2 with SetSpeed(0.5)
    /// gives 1. A new factor takes effect only at the next SetSpeed.
    /// </summary>
    protected float Speed { get; private set; } = 1;
    protected float SpeedFactor { get; private set; } = 1;

    /// <summary>
    /// By default a clip always runs and has no delay.
    /// </summary>
    [NotNull] Func<bool> _condition = () => true;
    Func<float> _delayFunction = () => 0;

    bool _canceled;
    float _delayInMs;

    public bool Completed { get; private set; }

    public bool IsActive { get; private set; }

    private bool Paused { get; set; }

    public void Continue()
    {
      // Only an active, incomplete, paused clip can continue.
      if (!IsActive || Completed || !Paused)
      {
        return;
      }

      UnityEngine.Debug.Log("CONTINUE");
      Paused = false;
      OnContinue();
    }

    public void Pause()
    {
      if (!IsActive || Paused || Completed)
      {
        return;
      }

      Paused = true;
      OnPause();

      OnClipPaused?.Invoke();
    }

    public IClip SetSpeedFactor(float value)
    {
      SpeedFactor = value;

      return this;
    }

    public void SetSpeed(float value)
    {
      Speed = value * SpeedFactor;
      OnSpeedChanged();
    }

    /// <remarks>
    /// Returns <see langword="false"/> when clip is considered already completed before it.
    /// </remarks>>
    public bool Start()
    {
      // False here means the clip is already running, not that it completed.
      if (IsActive)
      {
        return false;
      }

      Paused = false;
      Completed = false;
      IsActive = true;

      // A false condition, or a clip already complete after OnStart, completes immediately.
      // OnClipCompleted fires and IsActive ends false.
      if (_condition())
      {
        OnStart();

        if (!IsCompleted())
        {
          // The delay is sampled on every start, so a dynamic delay can differ per run.
          _delayInMs = _delayFunction();
          _canceled = false;

          return true;
        }
      }

      Complete();

      return false;
    }

    public void Stop()
    {
      if (!IsActive)
      {
        return;
      }

      // _canceled makes the scheduler drop the clip at its next Update. Stopping never raises
      // OnClipCompleted.
      _canceled = true;
      IsActive = false;
      OnStop();

      OnClipStopped?.Invoke();
    }

    /// <remarks>
    /// Returns <see langword="true"/> when clip didn't complete in the current update and
    /// should be resumed on the next, <see langword="false"/> otherwise.
    /// </remarks>
    public bool Update(float time)
    {
      if (Completed || _canceled)
      {
        return false;
      }

      if (Paused)
      {
        return true;
      }

      // The delay is in milliseconds and scales with Speed. For example, a 0.02 s step at speed
      // 0.5 removes 10 ms. At speed zero the delay never runs out. The step that uses up the delay
      // does not call OnUpdate.
      if (_delayInMs > 0)
      {
        _delayInMs -= time * 1000f * Speed;
      }
      else
      {
        OnUpdate(time);
      }

      // Completion is checked even while the delay is still running.
      if (!IsCompleted())
      {
        return true;
      }

      Complete();

      return false;
    }

    [NotNull]
    internal IClip SetDynamicDelay([NotNull] Func<float> delayFunction)
    {
      _delayFunction = delayFunction ?? throw new ArgumentNullException(nameof(delayFunction));

      return this;
    }

    [NotNull]
    internal IClip SetDynamicCondition([NotNull] Func<bool> condition)
    {
      _condition = condition ?? throw new ArgumentNullException(nameof(condition));

      return this;
    }

    protected virtual void OnCompleted()
    {
    }

    protected virtual void OnContinue()
    {
    }

    protected virtual void OnPause()
    {
    }

    protected virtual void OnSpeedChanged()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnStop()
    {
    }

    protected abstract bool IsCompleted();

    protected abstract void OnUpdate(float time);

    private void Complete()
    {
      Completed = true;
      OnCompleted();

      OnClipCompleted?.Invoke();
      // Cleared after the event, so completion handlers still see the clip as active.
      IsActive = false;
    }
  }
}
