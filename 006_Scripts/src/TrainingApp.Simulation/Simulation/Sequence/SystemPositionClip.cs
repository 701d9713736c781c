/*
 * Moves an animated device to one system position by starting its automated sequence on start and
 * continue, and stopping it on stop and pause. Completion is tracked from the device's
 * ClipCompleted event. Stop and start reset the completion flag, and speed changes are forwarded
 * to the device.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Simulation.Sequence
{
    /// <summary>
    /// An implementation of <see cref="IClip"/> for moving one device into one system position.
    /// </summary>
    internal sealed class SystemPositionClip<TSystemPosition> : ClipBase where TSystemPosition : Enum
    {
        [NotNull] private readonly AnimatedAxesDevice<TSystemPosition> _device;
        private readonly TSystemPosition _systemPosition;

        private Boolean _completed;

        internal SystemPositionClip([NotNull] AnimatedAxesDevice<TSystemPosition> device, TSystemPosition systemPosition)
        {
            _device = device;
            // The subscription is made in the constructor and never removed, so any ClipCompleted
            // from this device marks this clip completed, whichever clip started the sequence.
            _device.ClipCompleted += TrackCompletion;
            _systemPosition = systemPosition;
        }

        #region ClipBase
        protected override void OnUpdate(Single time)
        {
            // nothing to do, that happens automatically by the axis
        }

        protected override void OnStop()
        {
            _completed = false;
            _device.StopAutomatedSequence();
        }

        protected override void OnStart()
        {
            _completed = false;
            _device.PlayAutomatedSequence(_systemPosition);
        }

        protected override void OnContinue()
        {
            // Continue replays the sequence toward the same position and leaves _completed
            // unchanged.
            _device.PlayAutomatedSequence(_systemPosition);
        }

        protected override void OnPause()
        {
            _device.StopAutomatedSequence();
        }

        protected override Boolean IsCompleted() => _completed;

        protected override void OnSpeedChanged()
        {
            base.OnSpeedChanged();
            _device.SetAutomatedSequenceSpeed(Speed);
        }
        #endregion

        private void TrackCompletion()
        {
            _completed = true;
        }
    }
}
