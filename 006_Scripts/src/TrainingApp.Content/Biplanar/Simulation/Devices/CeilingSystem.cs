/*
 * Drives a ceiling-mounted arm through the shared system base. It adds five arm speed factors to
 * the manual-input test, copies them to the arm on each axis-input update, and also requires the
 * arm to be stopped before the system counts as stopped. OnInitialize must run first, since it
 * finds the arm in the scene and every other member uses it without a null check.
 * CreateAutomatedSequences maps each BiplaneSystemPosition key to a clip tree from the nested
 * generator. Each tree chains table clips, arm clips and the table-adjustment callback in a fixed
 * order, and interrupts go straight to the arm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Sequence;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal sealed class CeilingSystem : IconoSystemBase
    {
        /// <summary>
        /// Null until OnInitialize runs; AllAxesStopped, SetAxesInput, InterruptDeviceSequences and
        /// the generator all read it as given.
        /// </summary>
        private IconoCelingArm _ceilingArm;

        /// <summary>
        /// True when the base reports input or any of the five arm factors is outside
        /// Mathf.Approximately's tolerance of zero. For example, a swivel factor of 0.25 with the
        /// rest at 0 gives true, and a factor of -1 counts the same as 1. With all five at 0 the
        /// result is the base's.
        /// </summary>
        protected override bool HasManualInput =>
            base.HasManualInput ||
            !Mathf.Approximately(ArmRollLaoRaoSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmRollCranCaudSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmSwivelSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmDetectorSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmTranslateLongitudinalSpeedFactor, 0f);

        /// <summary>
        /// Set from outside and copied to the arm only in SetAxesInput, so a new value reaches the
        /// arm on the next SetAxesInput call, not when assigned.
        /// </summary>
        internal float ArmRollLaoRaoSpeedFactor { get; set; }
        internal float ArmRollCranCaudSpeedFactor { get; set; }
        internal float ArmSwivelSpeedFactor { get; set; }
        internal float ArmDetectorSpeedFactor { get; set; }
        internal float ArmTranslateLongitudinalSpeedFactor { get; set; }

        /// <summary>
        /// Both the arm's axes and the base's axes must be stopped; an arm still moving keeps this
        /// false even when the base is idle.
        /// </summary>
        internal override bool AllAxesStopped => _ceilingArm.AllAxesStopped && base.AllAxesStopped;

        /// <summary>
        /// Takes whichever IconoCelingArm FindObjectOfType returns, so the scene is expected to
        /// hold one. The scheduler given to the system is passed on to the arm's own Initialize.
        /// </summary>
        protected override void OnInitialize(ClipScheduler scheduler)
        {
            _ceilingArm = FindObjectOfType<IconoCelingArm>();
            _ceilingArm.Initialize(scheduler);
        }

        /// <summary>
        /// The base input is applied first, then each arm factor is copied across as a value, not
        /// bound, so later changes need another call.
        /// </summary>
        protected override void SetAxesInput()
        {
            base.SetAxesInput();

            _ceilingArm.RollLaoRaoSpeedFactor = ArmRollLaoRaoSpeedFactor;
            _ceilingArm.RollCranCaudSpeedFactor = ArmRollCranCaudSpeedFactor;
            _ceilingArm.RollSwivelSpeedFactor = ArmSwivelSpeedFactor;
            _ceilingArm.RollDetectorSpeedFactor = ArmDetectorSpeedFactor;
            _ceilingArm.TranslateLongitudinalSpeedFactor = ArmTranslateLongitudinalSpeedFactor;
        }

        /// <summary>
        /// As an iterator, this builds the generator only when enumeration starts and each clip
        /// tree only when its item is reached. Every enumeration therefore yields fresh clip
        /// objects. The yield order is the enumeration order, with each position key appearing
        /// once. adjustTableInterruption becomes the callback that several trees run between table
        /// and arm steps.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences(IconoTable table, Action adjustTableInterruption)
        {
            var generator = new AutomaticSequenceGenerator(
                _ceilingArm,
                table,
                transform,
                adjustTableInterruption
            );

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.Home,
                generator.CreateHomePositionAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.LeftSide,
                generator.CreateLeftSideAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.HeadSide,
                generator.CreateHeadSideAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.PatientTransfer,
                generator.CreatePatientTransferAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.ReturnToHome,
                generator.ReturnToHomeSequence());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.RightSide,
                generator.CreateRightSideAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.DetectorPortrait,
                generator.CreateDetectorPortraitAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.DetectorLandscape,
                generator.CreateDetectorLandscapeAnimation());
        }

        /// <summary>
        /// Only the arm receives the coroutine in this override.
        /// </summary>
        protected override void InterruptDeviceSequences(IEnumerator interruptCoroutine)
        {
            _ceilingArm.InterruptSequence(interruptCoroutine);
        }

        /// <summary>
        /// Builds one clip tree per position from the arm, table and callback held in its readonly
        /// fields; each call creates new clip objects.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            [NotNull]
            private readonly IconoCelingArm _ceilingArm;
            [NotNull]
            private readonly IconoTable _table;
            [NotNull]
            private readonly Transform _transform;
            [NotNull]
            private readonly Action _checkRequiredTableAdjustments;

            /// <summary>
            /// Checks the arguments in declaration order and throws ArgumentNullException naming
            /// the parameter. With two nulls, the first one listed is reported.
            /// </summary>
            internal AutomaticSequenceGenerator(
                [NotNull] IconoCelingArm phenoArm,
                [NotNull] IconoTable table,
                [NotNull] Transform transform,
                [NotNull] Action checkRequiredTableAdjustments)
            {
                if (phenoArm == null) throw new ArgumentNullException(nameof(phenoArm));
                _ceilingArm = phenoArm;

                if (table == null) throw new ArgumentNullException(nameof(table));
                _table = table;

                if (transform == null) throw new ArgumentNullException(nameof(transform));
                _transform = transform;

                _checkRequiredTableAdjustments = checkRequiredTableAdjustments ?? throw new ArgumentNullException(nameof(checkRequiredTableAdjustments));
            }

            /// <summary>
            /// A bare clip, not a collection: Home only recentres the arm's rotation and leaves the
            /// table where it is.
            /// </summary>
            [NotNull]
            internal IClip CreateHomePositionAnimation()
            {
                IClip recenterHeightAnimation =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.RecenterRotation);

                return recenterHeightAnimation;
            }

            /// <summary>
            /// Table first, arm last: sagittal recentre, then height recentre, then the adjustment
            /// callback, then the arm to LeftSide. The callback therefore sits after both table
            /// steps and before any arm motion.
            /// </summary>
            [NotNull]
            internal IClip CreateLeftSideAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterSagittalPositionClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterSagittalPosition);

                sequence.AppendClip(recenterSagittalPositionClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);

                sequence.AppendCallback(_checkRequiredTableAdjustments);

                IClip moveToLeftSideAnimation =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.LeftSide);

                sequence.AppendClip(moveToLeftSideAnimation);

                return sequence;
            }

            /// <summary>
            /// Same steps and order as the left-side tree; only the arm target differs, RightSide.
            /// </summary>
            [NotNull]
            internal IClip CreateRightSideAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterSagittalPositionClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterSagittalPosition);

                sequence.AppendClip(recenterSagittalPositionClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);
               
                sequence.AppendCallback(_checkRequiredTableAdjustments);

                IClip moveToLeftSideAnimation =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.RightSide);

                sequence.AppendClip(moveToLeftSideAnimation);

                return sequence;
            }

            /// <summary>
            /// Unlike the side trees, the arm moves first here: recentre rotation, then HeadSide,
            /// and only then the table height recentre. The adjustment callback is the final step.
            /// </summary>
            [NotNull]
            internal IClip CreateHeadSideAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterRotationClip =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.RecenterRotation);

                sequence.AppendClip(recenterRotationClip);

                IClip headSideClip =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.HeadSide);

                sequence.AppendClip(headSideClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);

                sequence.AppendCallback(_checkRequiredTableAdjustments);

                return sequence;
            }

            /// <summary>
            /// The condition lambda reads IsInside through a closure each time it is invoked, so
            /// the arm's state at play time counts, not at build time. The arm then goes to
            /// PatientTransfer, and the table moves last.
            /// </summary>
            [NotNull]
            internal IClip CreatePatientTransferAnimation()
            {
                var sequence = new SequentialClipCollection();

                var moveToHomePositionSequence =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.ReturnToHome);

                sequence.AppendClip(moveToHomePositionSequence.SetDynamicCondition(() => !_ceilingArm.IsInside));

                IClip movePositionClip =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(
                        _ceilingArm,
                        IconoCeilingArmDevicePosition.PatientTransfer);
                sequence.AppendClip(movePositionClip);

                IClip moveTablePositionClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.PatientTransfer);

                sequence.AppendClip(moveTablePositionClip);

                return sequence;
            }

            /// <summary>
            /// A single ReturnToHome clip with no IsInside condition, unlike the first step of the
            /// patient-transfer tree.
            /// </summary>
            internal IClip ReturnToHomeSequence()
            {
                IClip moveToHomePositionSequence =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.ReturnToHome);

                return moveToHomePositionSequence;
            }

            /// <summary>
            /// Wraps one DetectorPortrait clip in a SequentialClipCollection, so the result is a
            /// collection with a single step; the landscape tree below has the same shape.
            /// </summary>
            [NotNull]
            internal IClip CreateDetectorPortraitAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip detectorPortraitClip =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.DetectorPortrait);

                sequence.AppendClip(detectorPortraitClip);

                return sequence;
            }

            [NotNull]
            internal IClip CreateDetectorLandscapeAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip detectorLandscapeClip =
                    new SystemPositionClip<IconoCeilingArmDevicePosition>(_ceilingArm, IconoCeilingArmDevicePosition.DetectorLandscape);

                sequence.AppendClip(detectorLandscapeClip);

                return sequence;
            }
        }
    }
}
