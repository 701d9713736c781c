/*
 * Simulates the patient table as a device driven by five translation axes: three stacked height
 * stages plus an X and a Z axis. Speed factors set from outside count toward HasManualInput and
 * are pushed into the axes when the base class calls SetAxesInput. The base class also receives
 * automated sequences, each keyed by an IconoTableDevicePosition, that move the table to
 * recentered, patient-transfer or moved-out poses. Height is split over the three stages, so
 * manual height moves, height recentering and the limit checks address them one at a time or as a
 * set.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Sequence = Zallabex.TrainingApp.Simulation.Sequence;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    /// <summary>
    /// Device representation of the Iconos patient table.
    /// </summary>
    internal sealed class IconoTable : AnimatedAxesDevice<IconoTableDevicePosition>
    {
        #region Axes

        /// <summary>
        /// The three height stages together make up the table height; AdjustHeight and the limit
        /// checks treat each stage as full at position 1 and empty at 0. FormerlySerializedAs lets
        /// data saved under the listed names load into this field.
        /// </summary>
        [FormerlySerializedAs("lowerHeightTranslation")]
        [FormerlySerializedAs("lowerHightTranslation")]
        [Header("Axes")]
        [SerializeField]
        private TranslationAxis _lowerHeightTranslation;

        [FormerlySerializedAs("middleHeightTranslation")]
        [FormerlySerializedAs("middleHightTranslation")]
        [SerializeField]
        private TranslationAxis _middleHeightTranslation;

        [FormerlySerializedAs("upperHeightTranslation")]
        [FormerlySerializedAs("upperHightTranslation")]
        [SerializeField]
        private TranslationAxis _upperHeightTranslation;

        [FormerlySerializedAs("xTranslation")]
        [SerializeField]
        private TranslationAxis _xTranslation;

        [FormerlySerializedAs("zTranslation")]
        [SerializeField]
        private TranslationAxis _zTranslation;
        /// <summary>
        /// True only when all five axes, including each height stage, report Stopped.
        /// </summary>
        internal override bool AllAxesStopped => _xTranslation.Stopped && _zTranslation.Stopped &&_lowerHeightTranslation.Stopped && _middleHeightTranslation.Stopped && _upperHeightTranslation.Stopped;

        #endregion

        /// <summary>
        /// Signed height factor: a positive value takes the raising branch of AdjustHeight, while
        /// zero or a negative value takes the lowering branch.
        /// </summary>
        internal float HeightTranslationSpeedFactor { get; set; }
        /// <summary>
        /// Offset of Z from its home position, scaled by the axis Range. With Range 2, home 0.5 and
        /// current 0.455, this gives (0.455 - 0.5) * 2 = -0.09.
        /// </summary>
        internal float TransversalPosition
        {
            get
            {
                var range = _zTranslation.Range;
                return (_zTranslation.CurrentPosition - _zTranslation.HomePosition) * range;
            }
        }
        internal float XTranslationSpeedFactor { get; set; }
        /// <summary>
        /// Exposes the Z axis itself, so callers can read it directly.
        /// </summary>
        internal TranslationAxis ZTranslation => _zTranslation;
        internal float ZTranslationSpeedFactor { get; set; }

        /// <summary>
        /// Mathf.Approximately treats tiny float residues as zero, so only a clearly non-zero
        /// factor on X, Z or height counts as manual input.
        /// </summary>
        protected override bool HasManualInput => !Mathf.Approximately(XTranslationSpeedFactor, 0) || !Mathf.Approximately(ZTranslationSpeedFactor, 0) || !Mathf.Approximately(HeightTranslationSpeedFactor, 0);
        
        /// <summary>
        /// The table accepts every automated position, whatever its current state.
        /// </summary>
        protected override bool CanPlaySequenceInCurrentState(IconoTableDevicePosition devicePosition)
        {
            return true;
        }

        /// <summary>
        /// An iterator, so each clip is built only when the enumerator reaches it, and axis values
        /// such as the Z home position are read at that moment.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<IconoTableDevicePosition>> CreateAutomatedSequences()
        {
            yield return new SystemPositionSequence<IconoTableDevicePosition>(IconoTableDevicePosition.RecenterHeight,CreateRecenterHeightSequence());
            yield return new SystemPositionSequence<IconoTableDevicePosition>(IconoTableDevicePosition.PatientTransfer,CreatePatientTransferSequence());
            yield return new SystemPositionSequence<IconoTableDevicePosition>(IconoTableDevicePosition.RecenterSagittalPosition,CreateRecenterXPositionSequence());
            yield return new SystemPositionSequence<IconoTableDevicePosition>(IconoTableDevicePosition.RecenterTransversalPosition,CreateRecenterZPositionSequence());
            yield return new SystemPositionSequence<IconoTableDevicePosition>(IconoTableDevicePosition.MoveOut,CreateMoveOutSequence());
        }

        /// <summary>
        /// Height is applied before Z and X; each call only sets a target speed factor on its axis.
        /// </summary>
        protected override void SetAxesInput()
        {
            AdjustHeight(HeightTranslationSpeedFactor);
            TranslateZ(ZTranslationSpeedFactor);
            TranslateX(XTranslationSpeedFactor);
        }

        /// <summary>
        /// After the base handling, Z keeps following its manual factor; height and X get no input
        /// here.
        /// </summary>
        protected override void UpdateOnInterrupt()
        {
            base.UpdateOnInterrupt();
            TranslateZ(ZTranslationSpeedFactor);
        }

        #region --- private  methods ---

        /// <summary>
        /// Moves one height stage per call. Raising picks the first of upper, middle and lower that
        /// is still below 1; lowering picks the first of lower, middle and upper that is still
        /// above 0. For example, raising with upper at 1, middle at 0.4 and lower at 0 drives the
        /// middle stage. If every stage is already at its limit, no axis is given the factor.
        /// </summary>
        private void AdjustHeight(float speedFactor)
        {
            if (speedFactor > 0)
            {
                if (_upperHeightTranslation.CurrentPosition < 1)
                    _upperHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
                else if (_middleHeightTranslation.CurrentPosition < 1)
                    _middleHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
                else if (_lowerHeightTranslation.CurrentPosition < 1)
                    _lowerHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
            }
            else
            {
                // Zero also lands here, so a released input passes 0 to the first stage above 0,
                // starting with the lower stage.
                if (_lowerHeightTranslation.CurrentPosition > 0)
                    _lowerHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
                else if (_middleHeightTranslation.CurrentPosition > 0)
                    _middleHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
                else if (_upperHeightTranslation.CurrentPosition > 0)
                    _upperHeightTranslation.SetRelativeTargetSpeedFactor(speedFactor);
            }
        }

        [NotNull]
        private IClip CreateMoveOutSequence()
        {
            // Drives X to position 1 for the moved-out pose.
            return new Sequence.AxisClip(_xTranslation, 1);
        }

        [NotNull]
        private IClip CreatePatientTransferSequence()
        {
            // Brings the lower, middle and upper stages to 0 one after another.
            var result = new Sequence.SequentialClipCollection();
            result.AppendClip(new Sequence.AxisClip(_lowerHeightTranslation, 0));
            result.AppendClip(new Sequence.AxisClip(_middleHeightTranslation, 0));
            result.AppendClip(new Sequence.AxisClip(_upperHeightTranslation, 0));
            return result;
        }

        /// <summary>
        /// Recenters height by comparing the sum of the three stage positions with the sum of their
        /// home positions. Two conditioned collections are appended. The first runs lower, middle,
        /// upper and holds when the current sum exceeds the home sum. The second runs upper,
        /// middle, lower and holds when the current sum is below it. When the sums are equal,
        /// neither condition holds.
        /// </summary>
        [NotNull]
        private IClip CreateRecenterHeightSequence()
        {
            // The completion handlers only log each stage's current and home positions.
            var twoAxesUpOne = new Sequence.AxisClip(_lowerHeightTranslation);
            twoAxesUpOne.OnClipCompleted += () =>
                    Debug.Log($"LOWER DONE: {_lowerHeightTranslation.CurrentPosition} ... {_lowerHeightTranslation.HomePosition}");

            var oneAxisUpOne = new Sequence.AxisClip(_middleHeightTranslation);
            oneAxisUpOne.OnClipCompleted += () =>
                    Debug.Log($"MIDDLE DONE: {_middleHeightTranslation.CurrentPosition} ... {_middleHeightTranslation.HomePosition}");

            var homeAxisUpOne = new Sequence.AxisClip(_upperHeightTranslation);
            homeAxisUpOne.OnClipCompleted += () =>
                    Debug.Log($"UPPER DONE: {_upperHeightTranslation.CurrentPosition} ... {_upperHeightTranslation.HomePosition}");

            var result = new Sequence.SequentialClipCollection();

            var upSequence = new Sequence.SequentialClipCollection();

            upSequence.AppendClip(twoAxesUpOne);
            upSequence.AppendClip(oneAxisUpOne);
            upSequence.AppendClip(homeAxisUpOne);
            // Example: homes of 0.5 each give a home sum of 1.5. Stages at 1, 0.8 and 0.2 sum to
            // 2.0, so this condition holds and the second collection's does not.
            upSequence.SetDynamicCondition(() =>
            {
                var currentSum = _upperHeightTranslation.CurrentPosition +
                                 _middleHeightTranslation.CurrentPosition +
                                 _lowerHeightTranslation.CurrentPosition;

                var homeSum = _upperHeightTranslation.HomePosition +
                              _middleHeightTranslation.HomePosition +
                              _lowerHeightTranslation.HomePosition;

                return currentSum > homeSum;
            });

            result.AppendClip(upSequence);

            var downSequence = new Sequence.SequentialClipCollection();

            // Reverse order of the first collection: upper stage first, lower stage last.
            downSequence.AppendClip(new Sequence.AxisClip(_upperHeightTranslation));
            downSequence.AppendClip(new Sequence.AxisClip(_middleHeightTranslation));
            downSequence.AppendClip(new Sequence.AxisClip(_lowerHeightTranslation));

            downSequence.SetDynamicCondition(() =>
            {
                var currentSum = _upperHeightTranslation.CurrentPosition +
                                 _middleHeightTranslation.CurrentPosition +
                                 _lowerHeightTranslation.CurrentPosition;

                var homeSum = _upperHeightTranslation.HomePosition +
                              _middleHeightTranslation.HomePosition +
                              _lowerHeightTranslation.HomePosition;

                return currentSum < homeSum;
            });

            result.AppendClip(downSequence);

            return result;
        }

        [NotNull]
        private IClip CreateRecenterXPositionSequence()
        {
            return new Sequence.AxisClip(_xTranslation);
        }

        /// <summary>
        /// Recenters Z only when it lies outside a band around home. Below the band, Z is driven to
        /// the lower edge; above it, to the upper edge. Inside the band, both conditions fail.
        /// </summary>
        [NotNull]
        private IClip CreateRecenterZPositionSequence()
        {
            // 1 / Range turns a TransversalPosition distance back into axis units, so the band is
            // ±0.09 in TransversalPosition. With Range 2 and home 0.5, 0.5 * 0.09 = 0.045 gives
            // points 0.455 and 0.545. A Range of 0 makes this value infinite.
            var axisMaxRange = 1f / _zTranslation.Range;
            var negativePoint = _zTranslation.HomePosition - axisMaxRange*0.09f;
            var positivePoint= _zTranslation.HomePosition + axisMaxRange*0.09f;

            var result = new Sequence.SequentialClipCollection();
            result.AppendClip(new Sequence.AxisClip(_zTranslation, negativePoint)
                .SetDynamicCondition(() => _zTranslation.CurrentPosition < negativePoint));
            // With a positive Range, negativePoint lies below positivePoint, so at most one of the
            // two conditions holds for a given start position.
            result.AppendClip(new Sequence.AxisClip(_zTranslation, positivePoint)
                .SetDynamicCondition(() => _zTranslation.CurrentPosition > positivePoint));
            return result;
        }

        private void TranslateX(float speedFactor)
        {
            _xTranslation.SetRelativeTargetSpeedFactor(speedFactor);
        }

        private void TranslateZ(float speedFactor)
        {
            _zTranslation.SetRelativeTargetSpeedFactor(speedFactor);
        }

        /// <summary>
        /// Uses exact float comparison, so this is true only when every stage sits exactly at 1,
        /// not merely close to it.
        /// </summary>
        public bool IsUpperHeightLimitReached()
        {
            return _lowerHeightTranslation.CurrentPosition == 1 &&
                   _middleHeightTranslation.CurrentPosition == 1 &&
                   _upperHeightTranslation.CurrentPosition == 1;
        }

        /// <summary>
        /// Also exact: true only when every stage is exactly 0.
        /// </summary>
        public bool IsLowerHeightLimitReached()
        {
            return _lowerHeightTranslation.CurrentPosition == 0 &&
                   _middleHeightTranslation.CurrentPosition == 0 &&
                   _upperHeightTranslation.CurrentPosition == 0;
        }

        #endregion
    }
}
