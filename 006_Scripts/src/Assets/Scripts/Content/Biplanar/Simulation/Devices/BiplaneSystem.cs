/*
 * Drives a two-arm imaging system simulation. Each frame it turns manual speed factors into speed
 * commands for a floor arm and a ceiling arm, and it also supplies a catalogue of scripted
 * position sequences built from clips. Manual translation of either arm passes through guards that
 * pause both arms briefly where their x positions meet and keep the ceiling arm from passing the
 * floor arm. The same guards start the AutoAdjust sequence when the ceiling arm cannot move
 * outside. Synced roll and translate commands rescale one arm's factor so both arms move at the
 * same absolute speed. OnInitialize must find and initialize both arms before SetAxesInput or any
 * sequence runs. The pause timer and the recorded stop directions are state shared by both
 * translation guards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    /// <summary>
    /// Adds a floor arm and a ceiling arm to the base system. As SetAxesInput shows, the ArcA speed
    /// factors drive the floor arm and the ArcB factors drive the ceiling arm.
    /// </summary>
    internal sealed class BiplaneSystem : IconoSystemBase
    {
        /// <summary>
        /// Length in seconds, compared against Time.time, of the pause held when the arms meet in x
        /// and of the wait before AutoAdjust is triggered. At 0 the crossing pause lasts only the
        /// single frame in which it starts, because the elapsed time is never below it.
        /// </summary>
        [SerializeField] private float zeroPointStopTime = 0.2f;
        
        /// <summary>
        /// Sign of the speed factor for which each arm last recorded a crossing pause. A new pause
        /// starts only when the arm's direction differs from this value. With these initial values
        /// the floor arm first pauses when moving negative, and the ceiling arm first pauses when
        /// moving positive.
        /// </summary>
        private float _lastArcAStopDirection = 1f;
        private float _lastArcBStopDirection = -1f;
        /// <summary>
        /// Time.time at which the current pause or wait began. Both translation guards share it, so
        /// a pause started by one arm also holds the other at the crossing. It starts at 0, so
        /// crossing-point moves are held during the first zeroPointStopTime seconds after launch.
        /// </summary>
        private float _startedStopTime;
        /// <summary>
        /// Set in OnInitialize. Every other member dereferences these references without a null
        /// check.
        /// </summary>
        private IconoFloorArm _floorArm;
        private BiplaneCeilingArm _ceilingArm;

        /// <summary>
        /// Manual speed factors written by the input side and read each frame by SetAxesInput. A
        /// value approximately 0 counts as no input in HasManualInput. The ArcB factors go to the
        /// ceiling arm.
        /// </summary>
        internal float ArcBTranslateSpeedFactor { get; set; }

        internal float ArcBYawSpeedFactor { get; set; }

        internal float ArcBRollSpeedFactor { get; set; }

        internal float ArcBSensorTranslateSpeedFactor { get; set; }

        /// <summary>
        /// The ArcA factors go to the floor arm. The Z translation factor is applied only while the
        /// ceiling arm is not inside.
        /// </summary>
        internal float ArcATranslateXSpeedFactor { get; set; }

        internal float ArcATranslateZSpeedFactor { get; set; }

        internal float ArcARollZSpeedFactor { get; set; }

        internal float ArcARollXSpeedFactor { get; set; }

        internal float ArcASensorTranslateSpeedFactor { get; set; }

        /// <summary>
        /// The synced factors move both arms together and take effect only while the ceiling arm is
        /// inside, through PerformSyncedRoll and PerformSyncedTranslate.
        /// </summary>
        internal float SyncedRotationSpeedFactor { get; set; }

        internal float SyncedTranslateSpeedFactor { get; set; }

        /// <summary>
        /// True only when both arms and the base axes all report stopped.
        /// </summary>
        internal override bool AllAxesStopped => _floorArm.AllAxesStopped && _ceilingArm.AllAxesStopped && base.AllAxesStopped;

        /// <summary>
        /// Any single factor outside Mathf.Approximately's tolerance of 0 makes this true,
        /// including the table factors inherited from the base class.
        /// </summary>
        protected override bool HasManualInput
        {
            get
            {
                return base.HasManualInput ||
                       !Mathf.Approximately(ArcBTranslateSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcBYawSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcBRollSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcBSensorTranslateSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcATranslateXSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcATranslateZSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcARollZSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcARollXSpeedFactor, 0f) ||
                       !Mathf.Approximately(ArcASensorTranslateSpeedFactor, 0f) ||
                       !Mathf.Approximately(SyncedRotationSpeedFactor, 0f) ||
                       !Mathf.Approximately(SyncedTranslateSpeedFactor, 0f) ||
                       !Mathf.Approximately(TableHeightSpeedFactor, 0f) ||
                       !Mathf.Approximately(TableTranslateXSpeedFactor, 0f) ||
                       !Mathf.Approximately(TableTranslateZSpeedFactor, 0f);
            }
        }
        
        /// <summary>
        /// Looks up the floor arm and the ceiling arm in the scene and hands both the same
        /// scheduler, floor arm first. FindObjectOfType returns null when no active object of the
        /// type exists, and the Initialize call that follows then throws. When several exist, one
        /// of them is taken.
        /// </summary>
        protected override void OnInitialize(TrainingApp.Simulation.ClipScheduler scheduler)
        {
            _floorArm = FindObjectOfType<IconoFloorArm>();
            _ceilingArm = FindObjectOfType<BiplaneCeilingArm>();
            _floorArm.Initialize(scheduler);
            _ceilingArm.Initialize(scheduler);
        }
        
        /// <summary>
        /// Runs the base axes first, then routes the manual factors. Order matters here. The synced
        /// calls at the end may overwrite the floor arm roll and translation factors and the
        /// ceiling arm roll and translation factors written just before. A synced input that is
        /// non-zero and not blocked therefore wins over the individual inputs.
        /// </summary>
        protected override void SetAxesInput()
        {
            base.SetAxesInput();
            
            // Both translations go through the guards below rather than being assigned directly.
            // This way crossing pauses and the passing rule also apply to plain manual moves.
            TranslateCeilingArm(ArcBTranslateSpeedFactor);
            LongitudinalTranslateFloorArm(ArcATranslateXSpeedFactor);
            // Floor arm roll and sensor factors bypass the guards and are set directly.
            // PerformSyncedRoll may replace RollXZSpeedFactor further down.
            _floorArm.RollZSpeedFactor = ArcARollZSpeedFactor;
            _floorArm.RollXZSpeedFactor = ArcARollXSpeedFactor;
            _floorArm.SensorTranslationSpeedFactor = ArcASensorTranslateSpeedFactor;

            // Yaw, ceiling sensor and synced moves are taken only while the ceiling arm is inside.
            // Outside, its roll and yaw are forced to 0 and the floor arm's Z translation is
            // applied instead. The ceiling sensor factor and the floor Z factor are each written
            // in only one branch.
            if (_ceilingArm.IsInside)
            {
                _ceilingArm.RollRotationSpeedFactor = ArcBRollSpeedFactor;
                _ceilingArm.YawRotationSpeedFactor = ArcBYawSpeedFactor;
                _ceilingArm.SensorTranslationSpeedFactor = ArcBSensorTranslateSpeedFactor;
                // Called after the plain roll factors, so a non-zero synced roll replaces them.
                PerformSyncedRoll(SyncedRotationSpeedFactor);
                PerformSyncedTranslate(SyncedTranslateSpeedFactor);
            }
            else
            {
                _ceilingArm.RollRotationSpeedFactor = 0f;
                _ceilingArm.YawRotationSpeedFactor = 0f;
                _floorArm.TranslateZSpeedFactor = ArcATranslateZSpeedFactor;
            }
        }

        /// <summary>
        /// This is an iterator. The generator is created when enumeration begins, not at the call,
        /// and each clip is built only when its element is reached. A null table or callback
        /// therefore throws ArgumentNullException from the generator on the first MoveNext. Each
        /// element pairs a BiplaneSystemPosition value with the clip that reaches it.
        /// </summary>
        protected override IEnumerable<TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences([NotNull] IconoTable table, Action adjustTableInterruption)
        {
            // One generator serves every sequence. adjustTableInterruption becomes the callback
            // that the table-related sequences invoke after recentering the table height.
            var generator = new AutomaticSequenceGenerator(_floorArm, _ceilingArm, table, transform, adjustTableInterruption);
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Home, generator.CreateHomePositionAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.LeftSide, generator.CreateLeftSideAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.HeadSide, generator.CreateHeadSideAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.HeadSideBiplane, generator.CreateBiplanarHeadSideAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PatientTransfer, generator.CreatePatientTransferAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.AutoAdjust, generator.CreateAutoAdjustPositionSequence());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.SwitchCardAngio, generator.CreateSwitchCardAngioSequence());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.SwitchBiplaneLeftLateral, generator.CreateBiplaneLeftLateral());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Switch9sDynaCTSineSpinDevice, generator.Create9sDynaCTSineSpinDevice());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.SwitchBiplaneISOCenter4sDSAHeadTwinSpin, generator.CreateBiplaneISOCenter4sDSAHeadTwinSpin());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.FluroscopyGuidance, generator.CreateMoveToFluroscopyGuidanceSequence());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.SineSpinLao110ToRao110, generator.CreateSineSpinLao110ToRao110());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.SineSpinRao110ToLao110, generator.CreateSineSpinRao110ToLao110());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PlaneALao110Degrees, generator.CreatePlaneALao110DegreesSequence());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.BiplaneLao100Degrees, generator.CreateBiplaneLao100Degrees());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.BiplaneRao100Degrees, generator.CreateBiplaneRao100Degrees());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PlaneAHeadSide, generator.CreatePlaneAHeadSideAnimation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Dyna3DAcquisition, generator.CreateDyna3DAcquisitionSequence());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PlaneALeftLateral, generator.CreatePlaneALeftLateral());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Biplane60sDCTHeadPerfusion, generator.CreateBiplane60sDCTHeadPerfusion());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Biplane10xRao100Lao100, generator.Create10xRao100Lao100Animation());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PlaneA40PlaneB50Degrees, generator.CreatePlaneA40PlaneB50Degrees());
            yield return new TrainingApp.Simulation.SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PlaneARao110Degrees, generator.CreatePlaneARao110Degrees());
        }

        /// <summary>
        /// The same coroutine is handed to both arms, floor arm first.
        /// </summary>
        protected override void InterruptDeviceSequences(IEnumerator interruptCoroutine)
        {
            _floorArm.InterruptSequence(interruptCoroutine);
            _ceilingArm.InterruptSequence(interruptCoroutine);
        }

        /// <summary>
        /// Scales down the factor of the axis with the larger maximal speed, so both axes cover the
        /// same distance at the same sign. Example: target 0.8, maxA 30, maxB 60 gives A 0.8 and B
        /// 0.8*30/60 = 0.4, both 24 if speed is factor times maximum. When the maxima are equal,
        /// the else branch multiplies A by 1.
        /// </summary>
        private static void SyncSpeedFactor(float targetSpeedFactor, float maxSpeedA, float maxSpeedB, out float targetSpeedAFactor, out float targetSpeedBFactor)
        {
            targetSpeedAFactor = targetSpeedFactor;
            targetSpeedBFactor = targetSpeedFactor;

            if (maxSpeedA < maxSpeedB)
            {
                targetSpeedBFactor *= (maxSpeedA / maxSpeedB);
            }
            else
            {
                targetSpeedAFactor *= (maxSpeedB / maxSpeedA);
            }
        }

        /// <summary>
        /// True only when the floor arm's X and Z translation, arc tilt and arc rotation are at
        /// home within their error margins, and the ceiling arm's three arc rotations are too. The
        /// ceiling Y rotation must also be at home or half its range away. The first failing check
        /// returns false.
        /// </summary>
        private bool CanArcBMoveOutside()
        {
            if (!_floorArm.XTranslation.IsAtPositionWithinErrorMargin(_floorArm.XTranslation.HomePosition))
            {
                return false;
            }

            if (!_floorArm.ZTranslation.IsAtPositionWithinErrorMargin(_floorArm.ZTranslation.HomePosition))
            {
                return false;
            }

            if (!_floorArm.ArcTilt.IsAtPositionWithinErrorMargin(_floorArm.ArcTilt.HomePosition))
            {
                return false;
            }

            if (!_floorArm.ArcRotation.IsAtPositionWithinErrorMargin(_floorArm.ArcRotation.HomePosition))
            {
                return false;
            }

            if (!_ceilingArm.OuterArcRotation.IsAtPositionWithinErrorMargin(_ceilingArm.OuterArcRotation.HomePosition))
            {
                return false;
            }

            if (!_ceilingArm.MiddleArcRotation.IsAtPositionWithinErrorMargin(_ceilingArm.MiddleArcRotation.HomePosition))
            {
                return false;
            }

            if (!_ceilingArm.InnerArcRotation.IsAtPositionWithinErrorMargin(_ceilingArm.InnerArcRotation.HomePosition))
            {
                return false;
            }

            // Y rotation positions wrap at 1, so the opposite home is home plus 0.5 wrapped back
            // below 1. Home 0.7 gives 1.2, wrapped to 0.2; home 0.3 gives 0.8.
            var yRotationNeighborHomePosition = _ceilingArm.YRotation.HomePosition + 0.5f;
            if (yRotationNeighborHomePosition >= 1f)
            {
                yRotationNeighborHomePosition--;
            }

            return _ceilingArm.YRotation.IsAtPositionWithinErrorMargin(_ceilingArm.YRotation.HomePosition) || 
                   _ceilingArm.YRotation.IsAtPositionWithinErrorMargin(yRotationNeighborHomePosition);
        }

        /// <summary>
        /// Rolls the floor arm tilt and the ceiling arm roll together. A factor approximately 0
        /// returns without touching anything, which leaves the individual roll factors from
        /// SetAxesInput in place.
        /// </summary>
        private void PerformSyncedRoll(float speedFactor)
        {
            if (Mathf.Approximately(speedFactor, 0f))
            {
                return;
            }

            // The floor tilt is driven by the negated factor, so its forward block matters for
            // negative factors and its backward block for positive ones. The ceiling arm's blocks
            // map directly. If either arm would run into a block, all four roll axes are
            // force-stopped so neither arm continues alone.
            if (_floorArm.ArcTilt.BlockedForwardMovement && speedFactor < 0f ||
                _floorArm.ArcTilt.BlockedBackwardMovement && speedFactor > 0f ||
                _ceilingArm.BlockedRollForwardMovement && speedFactor > 0f ||
                _ceilingArm.BlockedRollBackwardMovement && speedFactor < 0f)
            {
                _floorArm.ArcTilt.ForceStop();
                _ceilingArm.InnerArcRotation.ForceStop();
                _ceilingArm.MiddleArcRotation.ForceStop();
                _ceilingArm.OuterArcRotation.ForceStop();
                return;
            }

            // The ceiling arm's roll maximum is the second speed. The floor result is negated
            // below, matching the inverted block check above.
            SyncSpeedFactor(speedFactor, _floorArm.ArcTilt.MaximalSpeed, _ceilingArm.MaxRollSpeed, out var arcTiltSpeedFactor, out var libraSpeedFactor);

            _floorArm.RollXZSpeedFactor = -arcTiltSpeedFactor;
            _ceilingArm.RollRotationSpeedFactor = libraSpeedFactor;
        }

        /// <summary>
        /// Translates the floor arm X axis and the ceiling rack together with the same sign. Zero
        /// input returns early. A block on either axis in the requested direction force-stops both
        /// axes.
        /// </summary>
        private void PerformSyncedTranslate(float speedFactor)
        {
            if (Mathf.Approximately(speedFactor, 0f))
            {
                return;
            }

            if (_floorArm.XTranslation.BlockedForwardMovement && speedFactor > 0f ||
                _floorArm.XTranslation.BlockedBackwardMovement && speedFactor < 0f ||
                _ceilingArm.RackTranslation.BlockedForwardMovement && speedFactor > 0f ||
                _ceilingArm.RackTranslation.BlockedBackwardMovement && speedFactor < 0f)
            {
                _floorArm.XTranslation.ForceStop();
                _ceilingArm.RackTranslation.ForceStop();
                return;
            }

            // After their speeds are equalized, the factors still pass through the crossing and
            // passing guards. A synced move can therefore be paused or zeroed just like a manual
            // one.
            SyncSpeedFactor(speedFactor, _floorArm.XTranslation.MaximalSpeed, _ceilingArm.RackTranslation.MaximalSpeed,
                out var floorArmSpeedFactor, out var ceilingArmSpeedFactor);

            LongitudinalTranslateFloorArm(floorArmSpeedFactor);
            TranslateCeilingArm(ceilingArmSpeedFactor);
        }

        /// <summary>
        /// Guard for ceiling arm translation. The floor arm's arc rotation and the ceiling arm's
        /// inner arc rotation are compared in this system's local x. There are three cases, and the
        /// first match wins: the arms meet within 0.01; the ceiling arm is further along x while
        /// the floor arm is not at HeadSide; or the ceiling arm is outside and CanArcBMoveOutside
        /// fails. The resulting value, zeroed or not, is always written to the ceiling arm.
        /// </summary>
        private void TranslateCeilingArm(float value)
        {
            var floorArmPosition = transform.InverseTransformPoint(_floorArm.ArcRotation.transform.position);
            var ceilingArmPosition = transform.InverseTransformPoint(_ceilingArm.InnerArcRotation.transform.position);
            var floorArmXPosition = floorArmPosition.x;
            var ceilingArmXPosition = ceilingArmPosition.x;
            // Crossing point: a rack that is still moving, in a direction other than the last
            // recorded one, starts a new pause. Example with zeroPointStopTime 0.2: at t=5.0 the
            // rack moves with value +1 while the last B direction is -1. B records +1, A records
            // -1, the timer starts and the value becomes 0. At t=5.1 the elapsed 0.1 keeps it 0.
            // At t=5.25 the recorded direction already equals +1, so +1 passes.
            if (!Mathf.Approximately(value, 0f) && Mathf.Abs(floorArmXPosition - ceilingArmXPosition) < 0.01f)
            {
                var newDirection = Mathf.Sign(value);
                
                if (!Mathf.Approximately(_ceilingArm.RackTranslation.CurrentSpeed, 0f) && 
                    Time.time - _startedStopTime > zeroPointStopTime &&
                    !Mathf.Approximately(_lastArcBStopDirection, newDirection))
                {
                    // A pause by the ceiling arm in direction d is also recorded as the floor
                    // arm's pause in direction -d. The floor arm then starts no second pause when
                    // it moves in -d.
                    _lastArcBStopDirection = newDirection;
                    _lastArcAStopDirection = -newDirection;
                    _startedStopTime = Time.time;
                    value = 0;
                }
                else if(Time.time - _startedStopTime < zeroPointStopTime)
                {
                    value = 0;
                }
            }
            else if (!Mathf.Approximately(value, 0f) && ceilingArmXPosition > floorArmXPosition &&  _floorArm.CurrentPosition != IconoFloorArmPosition.HeadSide)
            {
                value = 0f;
            }
            else if (!Mathf.Approximately(value, 0f) && !_ceilingArm.IsInside && !CanArcBMoveOutside())
            {
                value = 0f;

                // While the rack still moves, the timer restarts at most once per window. Once the
                // rack has stopped and a full window has passed, AutoAdjust is started at speed 1;
                // its clips cover every axis CanArcBMoveOutside checks, plus the sensor
                // translations. Within the window nothing else happens.
                if (!Mathf.Approximately(_ceilingArm.RackTranslation.CurrentSpeed, 0f) && Time.time - _startedStopTime > zeroPointStopTime)
                {
                    _startedStopTime = Time.time;
                }
                else if ( Time.time - _startedStopTime > zeroPointStopTime)
                {
                    PlayAutomatedSequence(BiplaneSystemPosition.AutoAdjust);
                    SetAutomatedSequenceSpeed(1f);
                }
            }
            
            _ceilingArm.TranslateSpeedFactor = value;
        }

        /// <summary>
        /// Guard for floor arm X translation. It applies only the crossing-point pause, mirroring
        /// the first case of TranslateCeilingArm with the two stop directions swapped. Because it
        /// shares _startedStopTime with that method, a pause begun by either arm zeroes both at the
        /// crossing while the window lasts.
        /// </summary>
        private void LongitudinalTranslateFloorArm(float value)
        {
            var floorArmPosition = transform.InverseTransformPoint(_floorArm.ArcRotation.transform.position);
            var ceilingArmPosition = transform.InverseTransformPoint(_ceilingArm.InnerArcRotation.transform.position);
            var floorArmXPosition = floorArmPosition.x;
            var ceilingArmXPosition = ceilingArmPosition.x;
            if (!Mathf.Approximately(value, 0f) && Mathf.Abs(floorArmXPosition - ceilingArmXPosition) < 0.01f)
            {
                var newDirection = Mathf.Sign(value);
                // A new pause needs the floor arm's X axis still moving and a direction other than
                // the one last recorded for the floor arm.
                if (!Mathf.Approximately(_floorArm.XTranslation.CurrentSpeed, 0f) &&
                      Time.time - _startedStopTime > zeroPointStopTime &&
                      !Mathf.Approximately(_lastArcAStopDirection, newDirection))
                {
                    _lastArcAStopDirection = newDirection;
                    _lastArcBStopDirection = -newDirection;
                    _startedStopTime = Time.time;
                    value = 0;
                }
                else if (Time.time - _startedStopTime < zeroPointStopTime)
                {
                    value = 0;
                }
                
            }

            // Written on every call, whether zeroed or not.
            _floorArm.TranslateXSpeedFactor = value;
        }

        /// <summary>
        /// Builds the clip trees for the automated positions from the two arms, the table, the
        /// system transform and the table-adjustment callback. Sequential collections append clips
        /// in order, and parallel collections join them. Every Create method builds fresh clip
        /// objects on each call, so no clip instance is shared between sequences.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            [NotNull]
            private readonly IconoFloorArm _floorArm;
            
            [NotNull]
            private readonly BiplaneCeilingArm _ceilingArm;

            [NotNull]
            private readonly IconoTable _table;

            [NotNull]
            private readonly Transform _transform;

            /// <summary>
            /// Appended as a callback step right after the table height is recentered, in each
            /// sequence that recenters it.
            /// </summary>
            [NotNull]
            private readonly Action _checkRequiredTableAdjustments;

            /// <summary>
            /// Checks the arguments in declaration order and throws ArgumentNullException naming
            /// the first null one. For the arms and the transform, which are UnityEngine objects,
            /// the == null check also catches destroyed objects.
            /// </summary>
            internal AutomaticSequenceGenerator([NotNull] IconoFloorArm floorArm, [NotNull] BiplaneCeilingArm ceilingArm, [NotNull] IconoTable table, [NotNull] Transform transform, [NotNull] Action checkRequiredTableAdjustments)
            {
                if (floorArm == null)
                {
                    throw new ArgumentNullException(nameof(floorArm));
                }

                _floorArm = floorArm;

                if (ceilingArm == null)
                {
                    throw new ArgumentNullException(nameof(ceilingArm));
                }

                _ceilingArm = ceilingArm;

                if (table == null)
                {
                    throw new ArgumentNullException(nameof(table));
                }

                _table = table;

                if (transform == null)
                {
                    throw new ArgumentNullException(nameof(transform));
                }

                _transform = transform;
                _checkRequiredTableAdjustments = checkRequiredTableAdjustments ?? throw new ArgumentNullException(nameof(checkRequiredTableAdjustments));
            }

            /// <summary>
            /// Joins floor arm rotation recentering with the ceiling arm going Home, without moving
            /// the table.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateHomePositionAnimation()
            {
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));
                return parallel;
            }

            /// <summary>
            /// Order of steps: table recentered sagittally; both arms recentered; table height with
            /// the callback; floor arm moved inside if needed. Then floor arm position recentering
            /// while the ceiling arm moves out. Last, floor arm LeftSide together with a ceiling Y
            /// rotation.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateLeftSideAnimation()
            {
               
               var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterSagittalPosition));

                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));

                sequence.AppendClip(parallel1);
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);
                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());

                var parallel2 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterPosition));
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.MoveOut));

                sequence.AppendClip(parallel2);

                var parallel3 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel3.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.LeftSide));
                // Targets whichever of home or opposite home is nearer the current Y position,
                // minus 0.1. Example: home 0.25 and current 0.7 give neighbor 0.75; 0.05 is closer
                // than 0.45, so the target is 0.75 - 0.1 = 0.65. Unlike in CanArcBMoveOutside, the
                // neighbor is not wrapped and can fall below 0 or above 1.
                parallel3.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.YRotation, a =>
                {
                    var currentPos = a.CurrentPosition;
                    var homePos = _ceilingArm.YRotation.HomePosition;
                    
                    var neighborHomePos = currentPos < homePos ? (homePos - .5f) : (homePos + .5f);

                    var resultPos = Mathf.Abs(homePos - currentPos) < Mathf.Abs(neighborHomePos - currentPos) ? homePos : neighborHomePos;
                    resultPos -= 0.1f;
                    Debug.Log(resultPos);
                    return resultPos; 
                }));

                sequence.AppendClip(parallel3);

                return sequence;
            }

            /// <summary>
            /// Same opening steps as the biplanar head-side sequence, but it ends with the ceiling
            /// arm MoveOut instead of MoveIn.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateHeadSideAnimation()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.RecenterPosition));
                sequence.AppendClip(parallel);
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);
                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());
                sequence.AppendClip(CreateMoveAHeadSideAnimation());
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.MoveOut));
                return sequence;
            }

            /// <summary>
            /// Both arms go Home, then the table height is recentered with its callback and the
            /// floor arm goes to head side. The ceiling arm then moves in and prepares. Table,
            /// floor arm and ceiling arm then move out or switch one at a time. Last, the floor arm
            /// is brought inside if needed and the ceiling arm is recentered.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateSwitchCardAngioSequence()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));
                sequence.AppendClip(parallel1);

                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);

                sequence.AppendClip(CreateMoveAHeadSideAnimation());
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.MoveIn));
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.PrepareSwitchCardAngio));
                
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.MoveOut));
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.MoveOut));
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.SwitchCardAngio));

                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.RecenterPosition));

                return sequence;
            }

            /// <summary>
            /// Recenters both arms, then the table height with its callback, and moves the floor
            /// arm inside when needed. It then brings the floor arm to BiplaneHeadSide with the
            /// ceiling Y rotation turned back, and finally moves the ceiling arm in.
            /// CreateBiplaneLeftLateral also uses it as its first step.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateBiplanarHeadSideAnimation()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.RecenterPosition));
                sequence.AppendClip(parallel);
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);
                sequence.AppendClip(CreateMoveAInsideIfNecessarySequence());
                sequence.AppendClip(CreateMoveAHeadSideAnimation());
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.MoveIn));
                return sequence;
            }

            /// <summary>
            /// The ceiling arm moves out before the floor arm reaches PatientTransfer. The table
            /// moves to PatientTransfer only as the last step, after both arm steps.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreatePatientTransferAnimation()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.RecenterPosition));
                sequence.AppendClip(parallel1);

                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.MoveOut));

                var parallel2 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.PatientTransfer));
                parallel2.JoinClip(CreateRotateBBackToHeadSide());
                sequence.AppendClip(parallel2);

                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.PatientTransfer));
                return sequence;
            }

            /// <summary>
            /// Ceiling arm PrepareSwitchCardAngio followed by the floor arm head-side move. The
            /// dynamic condition is true only when the floor arm is not inside and the ceiling
            /// arm's local x is below the floor arm's.
            /// </summary>
            [NotNull]
            private TrainingApp.Simulation.IClip CreateMoveAInsideIfNecessarySequence()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.PrepareSwitchCardAngio));
                sequence.AppendClip(CreateMoveAHeadSideAnimation());
                // The positions are read inside the lambda, in this system's local space. They
                // therefore reflect the arms whenever the condition is evaluated, not when the
                // sequence is built.
                sequence.SetDynamicCondition(() =>
                {
                    var floorArmPosition = _transform.InverseTransformPoint(_floorArm.ArcRotation.transform.position);
                    var ceilingArmPosition = _transform.InverseTransformPoint(_ceilingArm.InnerArcRotation.transform.position);
                    var floorArmXPosition = floorArmPosition.x;
                    var ceilingArmXPosition = ceilingArmPosition.x;

                    if (!_floorArm.IsInside && ceilingArmXPosition < floorArmXPosition)
                    {
                        Debug.Log(_floorArm.IsInside);
                        Debug.Log(floorArmPosition);
                        Debug.Log(ceilingArmPosition);
                        return true;
                    }

                    return false;
                });

                return sequence;
            }

            /// <summary>
            /// Floor arm to BiplaneHeadSide, joined with the ceiling Y rotation back to the nearer
            /// home position.
            /// </summary>
            [NotNull]
            private TrainingApp.Simulation.IClip CreateMoveAHeadSideAnimation()
            {
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.BiplaneHeadSide));
                parallel.JoinClip(CreateRotateBBackToHeadSide());
                return parallel;
            }

            /// <summary>
            /// Ceiling Y rotation to whichever of home or home ± 0.5 is closer to the current
            /// position, with no offset. Example: home 0.25 and current 0.1 give neighbor -0.25;
            /// 0.15 beats 0.35, so home 0.25 is the target.
            /// </summary>
            [NotNull]
            private TrainingApp.Simulation.IClip CreateRotateBBackToHeadSide()
            {
                var rotateBAxisClip = new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.YRotation, a =>
                {
                    var currentPos = a.CurrentPosition;
                    var homePos = _ceilingArm.YRotation.HomePosition;

                    var neighborHomePos = currentPos < homePos ? (homePos - .5f) : (homePos + .5f);

                    var resultPos = Mathf.Abs(homePos - currentPos) < Mathf.Abs(neighborHomePos - currentPos) ? homePos : neighborHomePos;
                    return resultPos;
                });

                // No delay when the floor arm's lower Y rotation is at 0.6 or above. Otherwise the
                // delay is that axis's required time for the arguments 0, -1 and 1, multiplied by
                // 1000.
                rotateBAxisClip.SetDynamicDelay(() =>
                {
                    var delay = 0f;
                    var floorArmYRotationPos = _floorArm.LowerYRotationAxis.CurrentPosition;
                    if (floorArmYRotationPos >= 0.6f)
                    {
                        return delay;
                    }

                    delay = _floorArm.LowerYRotationAxis.RequiredTimeToReachTargetPosition(
                        0,
                        -1,
                        1f);

                    delay *= 1000;

                    return delay;
                });
                
                return rotateBAxisClip;
            }

            /// <summary>
            /// Runs in two steps. First come the floor arm tilt, rotation and sensor, the ceiling
            /// arm's three arcs and two sensors, and its Y rotation to the nearer home. The floor
            /// arm's X and Z translation come second. TranslateCeilingArm starts this sequence when
            /// the ceiling arm is blocked outside.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreateAutoAdjustPositionSequence()
            {
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                // These axis clips get no target value, unlike the Y rotation clip below, which
                // computes its own.
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.ArcTilt));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.ArcRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.SensorTranslation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.OuterArcRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.MiddleArcRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.InnerArcRotation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.InnerSensorTranslation));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.OuterSensorTranslation));
                // Same nearest-home rule as CreateRotateBBackToHeadSide, but without its dynamic
                // delay.
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.YRotation, a =>
                {
                    var currentPos = a.CurrentPosition;
                    var homePos = _ceilingArm.YRotation.HomePosition;
                    
                    var neighborHomePos = currentPos < homePos ? (homePos - .5f) : (homePos + .5f);

                    var resultPos = Mathf.Abs(homePos - currentPos) < Mathf.Abs(neighborHomePos - currentPos) ? homePos : neighborHomePos;
                    return resultPos; 
                } ));

                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.XTranslation));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.ZTranslation));

                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                sequence.AppendClip(parallel);
                sequence.AppendClip(parallel1);

                return sequence;
            }

            /// <summary>
            /// Runs the whole biplanar head-side preparation, then moves both arms to Lao100degree
            /// together.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateBiplaneLeftLateral()
            {
                var prepare = CreateBiplanarHeadSideAnimation();
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Lao100degree));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Lao100degree));

                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                sequence.AppendClip(prepare);
                sequence.AppendClip(parallel);
                return sequence;
            }

            /// <summary>
            /// Both arms go Home, then the ceiling rack translation goes to position 0 in a
            /// parallel collection holding that one clip.
            /// </summary>
            internal TrainingApp.Simulation.IClip Create9sDynaCTSineSpinDevice()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));
                sequence.AppendClip(parallel1);
                
                var parallel2 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.RackTranslation, 0));
                sequence.AppendClip(parallel2);
                return sequence;
            }

            /// <summary>
            /// Three fresh two-arm moves in order: Lao100degree, Rao100degree, then Lao100degree
            /// again.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateBiplaneISOCenter4sDSAHeadTwinSpin()
            {
               var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                
               sequence.AppendClip(CreateBiplaneLao100Degrees());
               sequence.AppendClip(CreateBiplaneRao100Degrees());
               sequence.AppendClip(CreateBiplaneLao100Degrees());

               return sequence;
            }

            /// <summary>
            /// Floor and ceiling arms to Lao100degree together, wrapped in a one-step sequence.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateBiplaneLao100Degrees()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Lao100degree));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm,  BiplaneCeilingArmDevicePosition.Lao100degree));
                sequence.AppendClip(parallel1);
                return sequence;
            }

            /// <summary>
            /// Floor and ceiling arms to Rao100degree together, wrapped in a one-step sequence.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateBiplaneRao100Degrees()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Rao100degree));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Rao100degree));
                sequence.AppendClip(parallel1);
                return sequence;
            }

            /// <summary>
            /// Both arms to FluroscopyGuidance at once, with no table step.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateMoveToFluroscopyGuidanceSequence()
            {
                var parallel = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.FluroscopyGuidance));
                parallel.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.FluroscopyGuidance));
                
                return parallel;
            }

            /// <summary>
            /// Only the floor arm moves; the ceiling arm and the table are left where they are.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateSineSpinLao110ToRao110()
            {
                var systemPositionClip = new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.SineSpinLao110ToRao110);

                return systemPositionClip;
            }

            /// <summary>
            /// Floor arm alone, with the opposite start and end positions from the previous spin.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateSineSpinRao110ToLao110()
            {
                var toLao90 = new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.SineSpinRao110ToLao110);
                return toLao90;
            }

            /// <summary>
            /// A single floor arm clip, with no table or ceiling arm step.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreatePlaneALao110DegreesSequence()
            {
                var systemPositionClip = new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.PlaneALao110Degrees);
                return systemPositionClip;
            }

            /// <summary>
            /// Recenters the ceiling position and the floor rotation, then the table height with
            /// its callback. Unlike the head-side sequences, it does not move the floor arm inside
            /// or to head side.
            /// </summary>
            [NotNull]
            internal TrainingApp.Simulation.IClip CreatePlaneAHeadSideAnimation()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.RecenterPosition));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.RecenterRotation));
                sequence.AppendClip(parallel1);
                
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);
                
                return sequence;
            }

            /// <summary>
            /// The tilt target for -90 is computed by the floor arm when this method runs, not when
            /// the clip plays.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreatePlaneALeftLateral()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                sequence.AppendClip(CreatePlaneAHeadSideAnimation());
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.ArcTilt, _floorArm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_floorArm.ArcTilt, -90)));
                return sequence;
            }

            /// <summary>
            /// Both arms go Home, the ceiling rack goes to 0, and then the floor arm alone goes to
            /// Lao100degree.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateBiplane60sDCTHeadPerfusion()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));
                sequence.AppendClip(parallel1);
                
                var parallel2 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.AxisClip(_ceilingArm.RackTranslation, 0));
                sequence.AppendClip(parallel2);
                sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Lao100degree));
                
                return sequence;
            }

            /// <summary>
            /// Five iterations append ten floor arm moves, alternating Lao100degree and
            /// Rao100degree. The whole sequence then gets speed factor 10.
            /// </summary>
            internal TrainingApp.Simulation.IClip Create10xRao100Lao100Animation()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();

                for (var i = 0; i < 5; i++)
                {
                    sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Lao100degree));
                    sequence.AppendClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Rao100degree));
                }

                sequence.SetSpeedFactor(10);
                return sequence;
            }

            /// <summary>
            /// Floor arm to FloorLao40degree and ceiling arm to CeilingLao50Degree together, in a
            /// one-step sequence.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreatePlaneA40PlaneB50Degrees()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.FloorLao40degree));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.CeilingLao50Degree));
                sequence.AppendClip(parallel1);
                return sequence;
            }

            /// <summary>
            /// Both arms go Home, then the floor arm alone goes to FloorRao110Degrees.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreatePlaneARao110Degrees()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();
                var parallel1 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.Home));
                parallel1.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<BiplaneCeilingArmDevicePosition>(_ceilingArm, BiplaneCeilingArmDevicePosition.Home));
                sequence.AppendClip(parallel1);
                
                var parallel2 = new TrainingApp.Simulation.Sequence.ParallelClipCollection();
                parallel2.JoinClip(new TrainingApp.Simulation.Sequence.SystemPositionClip<IconoFloorArmDevicePosition>(_floorArm, IconoFloorArmDevicePosition.FloorRao110Degrees));
                sequence.AppendClip(parallel2);
                return sequence;
            }

            /// <summary>
            /// A single floor tilt move to the position for -100, computed when this method runs.
            /// Speed factor 16 is set on the axis clip itself, and SetSpeedFactor's return value is
            /// what gets appended.
            /// </summary>
            internal TrainingApp.Simulation.IClip CreateDyna3DAcquisitionSequence()
            {
                var sequence = new TrainingApp.Simulation.Sequence.SequentialClipCollection();

                sequence.AppendClip(new TrainingApp.Simulation.Sequence.AxisClip(_floorArm.ArcTilt, _floorArm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_floorArm.ArcTilt, -100)).SetSpeedFactor(16f));
               
                return sequence;
            }


        }
    }
}
