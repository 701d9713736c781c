using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Simulation.Axis;

namespace Zallabex.TrainingApp.Simulation.Sequence
{
    /// <summary>
    /// An implementation of <see cref="IClip"/> for controlling axes.
    /// </summary>
    internal sealed class AxisClip : ClipBase
    {
        [NotNull] private readonly IAxis _axis;
        [NotNull] private readonly Func<IAxis, float> _targetValueDefiner;

        private int _preferredDirection;
        private float _targetValue;
        /// <summary>
        /// The default preferred direction is 0.
        /// </summary>
        [NotNull] private Func<IAxis, int> _preferredDirectionDefiner = a => 0;

        /// <summary>
        /// Creates a clip that controls an axis to move autonomously to its target position.
        /// </summary>
        /// <param name="axis"> The axis to control but a sequence. </param>
        internal AxisClip([NotNull] IAxis axis) : this(axis, currentAxis => currentAxis.HomePosition) { }

        /// <summary>
        /// Creates a clip that controls an axis to move autonomously to the given target position.
        /// </summary>
        /// <param name="axis"> The axis to control but a sequence. </param>
        /// <param name="relativeTargetValue"> The target value to move the axis to, between 0 and 1. </param>
        internal AxisClip([NotNull] IAxis axis, float relativeTargetValue) : this(axis, currentAxis => relativeTargetValue) { }

        /// <summary>
        /// Creates a clip that controls an axis to move autonomously to the target position retrieved from the given delegate.
        /// </summary>
        /// <param name="axis"> The axis to control but a sequence. </param>
        /// <param name="dynamicTarget"> The relative target value to move the axis to, between 0 and 1. </param>
        internal AxisClip([NotNull] IAxis axis, [NotNull] Func<IAxis, float> dynamicTarget)
        {
            // Null arguments are rejected at construction rather than when the clip runs.
            _axis = axis ?? throw new ArgumentNullException(nameof(axis));
            _targetValueDefiner = dynamicTarget ?? throw new ArgumentNullException(nameof(dynamicTarget));
        }

        #region IClip
        /// <summary>
        /// The direction is read only in OnStart, so changing it while the clip runs takes effect
        /// on the next start.
        /// </summary>
        [NotNull]
        internal AxisClip SetPreferredDirection(int direction)
        {
            _preferredDirectionDefiner = a => direction;
            return this;
        }

        [NotNull]
        internal AxisClip SetDynamicPreferredDirection([NotNull] Func<IAxis, int> direction)
        {
            _preferredDirectionDefiner = direction ?? throw new ArgumentNullException(nameof(direction));
            return this;
        }
        #endregion

        #region ClipBase
        /// <summary>
        /// Compares against the target captured at the last start. Before any start that target is
        /// 0.
        /// </summary>
        protected override Boolean IsCompleted() => _axis.IsAtPositionWithinErrorMargin(_targetValue);

        /// <summary>
        /// Sends one final target with speed factor 1 and no preferred direction, then zeroes the
        /// speed factor, as pause and stop also do.
        /// </summary>
        protected override void OnCompleted()
        {
            base.OnCompleted();

            _axis.SetRelativeTargetPosition(_targetValue, speedFactor: 1f, preferredDirection: 0);
            _axis.SetRelativeTargetSpeedFactor(0);
        }

        protected override void OnPause()
        {
            base.OnPause();

            _axis.SetRelativeTargetSpeedFactor(0);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Both delegates are evaluated once per start, so later axis changes do not move the
            // target of a running clip.
            _targetValue = _targetValueDefiner(_axis);
            _preferredDirection = _preferredDirectionDefiner(_axis);
        }

        protected override void OnStop()
        {
            base.OnStop();

            _axis.SetRelativeTargetSpeedFactor(0);
        }

        protected override void OnUpdate(Single time)
        {
            // Re-sent every update with the current Speed, so speed changes apply immediately. The
            // time argument is unused.
            _axis.SetRelativeTargetPosition(_targetValue, speedFactor: Speed, preferredDirection: _preferredDirection);
        }
        #endregion
    }
}
