/*
 * Drives a floor-mounted arm through the shared system base, in the same pattern as the ceiling
 * system. Five arm speed factors extend the manual-input test and are copied to the arm on each
 * axis-input update, and the arm's stopped state joins the base's. OnInitialize must run before
 * the rest, since it locates the arm that every other member uses. The nested generator builds one
 * clip tree per BiplaneSystemPosition from table clips, arm clips, the table-adjustment callback,
 * HeadSide moves gated on the arm's IsInside flag, and, for AutoAdjust, two groups of parallel
 * axis clips.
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
    internal sealed class FloorSystem : IconoSystemBase
    {
        /// <summary>
        /// Null until OnInitialize runs; SetAxesInput, AllAxesStopped, InterruptDeviceSequences and
        /// the generator read it without a check.
        /// </summary>
        private IconoFloorArm _floorArm;

        /// <summary>
        /// True when the base reports input or any arm factor is outside Mathf.Approximately's
        /// tolerance of zero. For example, ArmTranslateZSpeedFactor at -1 with the others at 0
        /// gives true, since only distance from zero matters. With all five at 0 the base decides.
        /// </summary>
        protected override bool HasManualInput =>
            base.HasManualInput ||
            !Mathf.Approximately(ArmTranslateXSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmTranslateZSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmRollZSpeedFactor, 0f) ||
            !Mathf.Approximately(ArmRollXSpeedFactor, 0f) ||
            !Mathf.Approximately(SensorTranslateSpeedFactor, 0f);

        /// <summary>
        /// Read only in SetAxesInput. ArmRollXSpeedFactor is written to the arm's
        /// RollXZSpeedFactor, so the names on the two sides do not match one to one.
        /// </summary>
        internal float ArmRollXSpeedFactor { get; set; }
        internal float ArmRollZSpeedFactor { get; set; }
        internal float ArmTranslateXSpeedFactor { get; set; }
        internal float ArmTranslateZSpeedFactor { get; set; }
        internal float SensorTranslateSpeedFactor { get; set; }

        /// <summary>
        /// False while either the floor arm or any base axis is still moving.
        /// </summary>
        internal override bool AllAxesStopped => _floorArm.AllAxesStopped && base.AllAxesStopped;

        /// <summary>
        /// Uses whichever IconoFloorArm FindObjectOfType returns and shares the system's scheduler
        /// with it through the arm's Initialize.
        /// </summary>
        protected override void OnInitialize(ClipScheduler scheduler)
        {
            _floorArm = FindObjectOfType<IconoFloorArm>();
            _floorArm.Initialize(scheduler);
        }

        /// <summary>
        /// The base input goes first, then the five factors are copied by value; a factor changed
        /// later reaches the arm only on the next call.
        /// </summary>
        protected override void SetAxesInput()
        {
            base.SetAxesInput();

            _floorArm.RollZSpeedFactor = ArmRollZSpeedFactor;
            _floorArm.RollXZSpeedFactor = ArmRollXSpeedFactor;
            _floorArm.SensorTranslationSpeedFactor = SensorTranslateSpeedFactor;
            _floorArm.TranslateXSpeedFactor = ArmTranslateXSpeedFactor;
            _floorArm.TranslateZSpeedFactor = ArmTranslateZSpeedFactor;
        }

        /// <summary>
        /// A lazy iterator: the generator and each tree are built only as enumeration reaches them,
        /// so each pass yields new clips. It yields nine positions, including HeadSideBiplane,
        /// AutoAdjust, SwitchCardAngio, Lao45degree and Rao100ToLao100, which the ceiling system
        /// does not produce. The table-adjustment action passed in is the callback the generator
        /// inserts after table recentring.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences(IconoTable table, Action adjustTableInterruption)
        {
            var generator = new AutomaticSequenceGenerator(
                    _floorArm,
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
                BiplaneSystemPosition.HeadSideBiplane,
                generator.CreateBiplanarHeadSideAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.PatientTransfer,
                generator.CreatePatientTransferAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.AutoAdjust,
                generator.CreateAutoAdjustPositionSequence());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.SwitchCardAngio,
                generator.CreateSwitchCardAngioSequence());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.Lao45degree,
                generator.CreateLao45degreeAnimation());

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.Rao100ToLao100,
                generator.CreateRao100ToLao100Animation());
        }

        /// <summary>
        /// The interrupt coroutine goes to the floor arm only.
        /// </summary>
        protected override void InterruptDeviceSequences(IEnumerator interruptCoroutine)
        {
            _floorArm.InterruptSequence(interruptCoroutine);
        }

        /// <summary>
        /// Holds the arm, table and callback in readonly fields and turns them into clip trees;
        /// every method call creates new clip objects.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            [NotNull]
            private readonly IconoFloorArm _floorArm;
            [NotNull]
            private readonly IconoTable _table;
            [NotNull]
            private readonly Transform _transform;
            [NotNull]
            private readonly Action _checkRequiredTableAdjustments;

            /// <summary>
            /// Validates in declaration order, so the first null parameter listed is the one named
            /// by the ArgumentNullException.
            /// </summary>
            internal AutomaticSequenceGenerator(
                [NotNull] IconoFloorArm floorArm,
                [NotNull] IconoTable table,
                [NotNull] Transform transform,
                [NotNull] Action checkRequiredTableAdjustments)
            {
                if (floorArm == null) throw new ArgumentNullException(nameof(floorArm));
                _floorArm = floorArm;

                if (table == null) throw new ArgumentNullException(nameof(table));
                _table = table;

                if (transform == null) throw new ArgumentNullException(nameof(transform));
                _transform = transform;

                _checkRequiredTableAdjustments = checkRequiredTableAdjustments ?? throw new ArgumentNullException(nameof(checkRequiredTableAdjustments));
            }

            /// <summary>
            /// A single RecenterRotation clip for the arm; the table is not involved in Home.
            /// </summary>
            [NotNull]
            internal IClip CreateHomePositionAnimation()
            {
                IClip sequence =
                    new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation);

                return sequence;
            }

            /// <summary>
            /// Recentres the table sagittally and in height, runs the adjustment callback, and only
            /// then moves the arm to LeftSide.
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
                    new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.LeftSide);

                sequence.AppendClip(moveToLeftSideAnimation);

                return sequence;
            }

            /// <summary>
            /// Recentres the arm rotation, then the table height, then runs the callback. It then
            /// appends the IsInside-gated HeadSide collection followed by an ungated HeadSide clip.
            /// That ungated clip is appended whatever IsInside returns, so the tree always ends
            /// targeting HeadSide.
            /// </summary>
            [NotNull]
            internal IClip CreateHeadSideAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterRotationClip =
                    new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation);

                sequence.AppendClip(recenterRotationClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);

                sequence.AppendCallback(_checkRequiredTableAdjustments);

                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());

                sequence.AppendClip(CreateMoveAHeadSideAnimation());

                return sequence;
            }

            /// <summary>
            /// Order: arm to Home, table height recentre, callback, arm to HeadSide, table MoveOut,
            /// arm MoveOut. It ends with the gated HeadSide collection, whose lambda reads IsInside
            /// only when invoked, so it sees the arm's state after the MoveOut steps rather than
            /// when the tree was built.
            /// </summary>
            [NotNull]
            internal IClip CreateSwitchCardAngioSequence()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterRotationClip =
                    new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home);

                sequence.AppendClip(recenterRotationClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);

                sequence.AppendCallback(_checkRequiredTableAdjustments);

                sequence.AppendClip(CreateMoveAHeadSideAnimation());

                IClip moveToMoveOut =
                new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.MoveOut);

                sequence.AppendClip(moveToMoveOut);

                IClip movePositionClip =
                new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.MoveOut);
                sequence.AppendClip(movePositionClip);

                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());

                return sequence;
            }

            /// <summary>
            /// Same steps in the same order as CreateHeadSideAnimation; the two trees differ only
            /// in the position key they are yielded under.
            /// </summary>
            [NotNull]
            internal IClip CreateBiplanarHeadSideAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip recenterRotationClip =
                    new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation);

                sequence.AppendClip(recenterRotationClip);

                IClip recenterHeightClip =
                    new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight);

                sequence.AppendClip(recenterHeightClip);

                sequence.AppendCallback(_checkRequiredTableAdjustments);

                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());

                sequence.AppendClip(CreateMoveAHeadSideAnimation());

                return sequence;
            }

            /// <summary>
            /// The condition is set on the collection wrapping the HeadSide clip, not on the clip
            /// itself, and that collection is what is returned.
            /// </summary>
            [NotNull]
            private IClip CreateMoveAInsideIfNecessarySequence()
            {
                var sequence = new SequentialClipCollection();

                sequence.AppendClip(CreateMoveAHeadSideAnimation());

                // Sequence will prevent arm from moving if already inside
                sequence.SetDynamicCondition(() => !_floorArm.IsInside);

                return sequence;
            }

            /// <summary>
            /// Each call builds a new clip, so a tree that uses this twice holds two separate
            /// HeadSide clips, not one shared instance.
            /// </summary>
            [NotNull]
            private IClip CreateMoveAHeadSideAnimation()
            {
                return new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.HeadSide);
            }

            /// <summary>
            /// Unlike the ceiling version, the move to Home has no IsInside condition. The order is
            /// arm to Home, arm to PatientTransfer, then the table to PatientTransfer.
            /// </summary>
            [NotNull]
            internal IClip CreatePatientTransferAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip moveToHomePositionClip =
                new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home);
                sequence.AppendClip(moveToHomePositionClip);

                IClip movePositionClip =
                new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.PatientTransfer);
                sequence.AppendClip(movePositionClip);

                IClip moveTablePositionClip =
                new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.PatientTransfer);

                sequence.AppendClip(moveTablePositionClip);

                return sequence;
            }

            /// <summary>
            /// The first parallel group joins AxisClips for ArcTilt, ArcRotation and
            /// SensorTranslation. The second joins XTranslation and ZTranslation. The sequential
            /// wrapper appends the first group before the second, so the translation axes follow
            /// the tilt, rotation and sensor group. No table clip or callback takes part.
            /// </summary>
            [NotNull]
            internal IClip CreateAutoAdjustPositionSequence()
            {
                var firstSequence = new ParallelClipCollection();

                IClip xRollandSensor = new AxisClip(_floorArm.ArcTilt);
                firstSequence.JoinClip(xRollandSensor);

                IClip zRoll = new AxisClip(_floorArm.ArcRotation);
                firstSequence.JoinClip(zRoll);

                IClip recenterSensorTrans = new AxisClip(_floorArm.SensorTranslation);
                firstSequence.JoinClip(recenterSensorTrans);

                var secondSequence = new ParallelClipCollection();

                IClip recenterTransX = new AxisClip(_floorArm.XTranslation);
                secondSequence.JoinClip(recenterTransX);

                IClip recenterTransZ = new AxisClip(_floorArm.ZTranslation);
                secondSequence.JoinClip(recenterTransZ);

                var sequence = new SequentialClipCollection();
                sequence.AppendClip(firstSequence);
                sequence.AppendClip(secondSequence);

                return sequence;
            }

            /// <summary>
            /// A single Lao45degree arm clip wrapped in a one-step SequentialClipCollection.
            /// </summary>
            [NotNull]
            internal IClip CreateLao45degreeAnimation()
            {
                var sequence = new SequentialClipCollection();

                IClip lao45degreeClip =
                new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Lao45degree);

                sequence.AppendClip(lao45degreeClip);

                return sequence;
            }

            /// <summary>
            /// The speed factor is set on the wrapping collection after its only clip is appended,
            /// not on the clip. This is the only tree here that sets a speed factor.
            /// </summary>
            [NotNull]
            internal IClip CreateRao100ToLao100Animation()
            {
                var sequence = new SequentialClipCollection();

                IClip rao100ToLao100Clip =
                new SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Rao100ToLao100);

                sequence.AppendClip(rao100ToLao100Clip);

                sequence.SetSpeedFactor(7f);

                return sequence;
            }
        }
    }
}
