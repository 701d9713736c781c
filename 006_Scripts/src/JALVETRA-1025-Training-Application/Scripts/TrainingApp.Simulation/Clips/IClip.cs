/*
 * Contract for a clip driven by time. Start begins it and Update advances it with a time value.
 * Pause, Continue and Stop steer it, and events announce completion, pausing and stopping.
 */
using System;

namespace Zallabex.TrainingApp.Simulation
{
    internal interface IClip
    {
        event Action OnClipCompleted;
        event Action OnClipPaused;
        event Action OnClipStopped;

        bool Completed { get; }
        bool IsActive { get; }

        void Continue();
        void Pause();
        void SetSpeed(float value);
        /// <summary>
        /// Unlike SetSpeed, this returns an IClip, so a factor can be set in the same expression
        /// that passes the clip on.
        /// </summary>
        IClip SetSpeedFactor(float value);
        bool Start();
        void Stop();
        bool Update(float time);
    }
}
