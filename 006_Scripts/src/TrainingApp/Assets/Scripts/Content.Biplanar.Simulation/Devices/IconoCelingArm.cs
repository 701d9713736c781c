/*
 * Simulates a ceiling-mounted arm with five axes (swivel, LAO/RAO, cranial/caudal, longitudinal
 * translation and detector rotation) by overriding the hooks of an animated-axes device base
 * class. Each frame, manual speed factors set from outside are pushed to the axes in SetAxesInput,
 * unless the arm's position is Invalid. Automated moves are built by the nested generator as clip
 * collections and paired with a device position value in CreateAutomatedSequences. Update also
 * couples two BioIK segments found by name in Awake. It asks every axis to stop once each time
 * either joint target leaves its safe band, using allJointsInLimit as the state carried between
 * frames.
 */
using System;
using System.Collections.Generic;
using BioIK;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Sequence;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    /// <summary>
    /// Device implementation for the Iconos simulator ceiling arm device.
    /// </summary>
    internal sealed class IconoCelingArm : AnimatedAxesDevice<IconoCeilingArmDevicePosition>
    {
        #region Internal Fields

        /// <summary>
        /// Latch that stays true while both BioIK joint targets are at least 5 units inside their
        /// limits. It is cleared on leaving that band so the axis stop checks fire once per
        /// excursion rather than every frame, and it is set again once the targets are back inside.
        /// </summary>
        internal bool allJointsInLimit = true;

        #endregion

        #region Inspector Fields

        /// <summary>
        /// FormerlySerializedAs keeps inspector values saved under the old field name. Within this
        /// class the field is only read, so its inspector value decides IsInside and whether
        /// virtual axis input is locked.
        /// </summary>
        [FormerlySerializedAs("currentPosition")] [Header("General")] [SerializeField]
        private IconoCeilingArmPosition _currentPosition = IconoCeilingArmPosition.HeadSide;

        /// <summary>
        /// All five axes are assigned in the inspector and are used without null checks in
        /// AllAxesStopped, SetAxesInput and the sequence generator, so each must be set.
        /// </summary>
        [Header("Axes")] [SerializeField] private RotationAxis SwivelAxis;
        [SerializeField] private RotationAxis LaoRaoAxis;
        [SerializeField] private RotationAxis CranCaudAxis;
        [SerializeField] private TranslationAxis LongitudinalAxis;
        [SerializeField] private RotationAxis DetectorAxis;

        #endregion

        #region Non-Public Fields

        private VirtualToggle _armToggle;

        /// <summary>
        /// Taken from the same GameObject in Awake and used only to look up the two coupled
        /// segments.
        /// </summary>
        private BioIK.BioIK bioIkInstance;
        /// <summary>
        /// These stay null if Awake returns early or no segment carries the expected name, and
        /// Update then skips the joint coupling entirely.
        /// </summary>
        private BioIK.BioSegment Joint1;
        private BioIK.BioSegment Joint2;

        #endregion

        #region Non-Public Properties

        /// <summary>
        /// True only when every one of the five axes reports Stopped; a single moving axis makes it
        /// false.
        /// </summary>
        internal override bool AllAxesStopped => SwivelAxis.Stopped &&
                                                 LaoRaoAxis.Stopped &&
                                                 CranCaudAxis.Stopped &&
                                                 LongitudinalAxis.Stopped &&
                                                 DetectorAxis.Stopped;

        /// <summary>
        /// Exposes the current position of the device.
        /// </summary>
        internal IconoCeilingArmPosition CurrentPosition => _currentPosition;

        /// <summary>
        /// Indicates if the device (X-Ray-emitter, -detector) is inside the scanning range.
        /// </summary>
        internal bool IsInside => _currentPosition != IconoCeilingArmPosition.Invalid;

        /// <summary>
        /// Per-frame speed factors written by input code, with 0 meaning no input. They are read by
        /// SetAxesInput and HasManualInput.
        /// </summary>
        internal float RollLaoRaoSpeedFactor { get; set; } = 0;
        internal float RollCranCaudSpeedFactor { get; set; } = 0;
        internal float RollSwivelSpeedFactor { get; set; } = 0;
        internal float RollDetectorSpeedFactor { get; set; } = 0;
        internal float TranslateLongitudinalSpeedFactor { get; set; } = 0;

        /// <summary>
        /// Mathf.Approximately tolerates float noise near zero, so any single factor that is
        /// clearly non-zero counts as manual input.
        /// </summary>
        protected override bool HasManualInput => !Mathf.Approximately(TranslateLongitudinalSpeedFactor, 0.0f) ||
                                                  !Mathf.Approximately(RollLaoRaoSpeedFactor, 0.0f) ||
                                                  !Mathf.Approximately(RollSwivelSpeedFactor, 0.0f) ||
                                                  !Mathf.Approximately(RollDetectorSpeedFactor, 0.0f) ||
                                                  !Mathf.Approximately(RollCranCaudSpeedFactor, 0.0f);

        /// <summary>
        /// When the position is Invalid, SetAxesInput returns after the roll step, so longitudinal,
        /// swivel and detector joystick input is ignored.
        /// </summary>
        private bool LockVirtualAxis =>
            _currentPosition == IconoCeilingArmPosition.Invalid;

        #endregion

        #region Non-Public Methods

        /// <inheritdoc />
        protected override bool CanPlaySequenceInCurrentState(IconoCeilingArmDevicePosition sequence)
        {
            // Every sequence is accepted regardless of the arm's current state.
            return true;
        }

        /// <inheritdoc />
        protected override IEnumerable<SystemPositionSequence<IconoCeilingArmDevicePosition>>
            CreateAutomatedSequences()
        {
            // The generator holds this arm so it can reach the private axis fields when building
            // clips.
            var generator = new AutomaticSequenceGenerator(this);

            // Because this is an iterator, each generator method runs only when the caller
            // enumerates to that entry; each entry maps one device position value to the clip that
            // moves the arm there.
            yield return new
                SystemPositionSequence<IconoCeilingArmDevicePosition>(IconoCeilingArmDevicePosition.RecenterRotation,
                    generator.CreateRecenterRotationSequence());
            yield return new
                SystemPositionSequence<IconoCeilingArmDevicePosition>(IconoCeilingArmDevicePosition.RecenterPosition,
                    generator.CreateRecenterPositionSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.HeadSide,
                generator.CreateSwitchHeadSideSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.LeftSide,
                generator.CreateSwitchLeftSideSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.PatientTransfer, generator.CreatePatientTransferSequence());
            // Home reuses the generator's combined recenter clip, which runs the position and
            // rotation recenters in parallel.
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.Home,
                generator.CreateRecenterSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.MoveOut,
                generator.CreateMoveOutSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.RightSide,
                generator.CreateSwitchRightSideSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.DetectorPortrait,
                generator.CreateSwitchDetectorPortraitSequence());
            yield return new SystemPositionSequence<IconoCeilingArmDevicePosition>(
                IconoCeilingArmDevicePosition.DetectorLandscape,
                generator.CreateSwitchDetectorLandscapeSequence());
        }

        /// <inheritdoc />
        protected override void OnCompletedCurrentSequence()
        {
            base.OnCompletedCurrentSequence();
        }

        /// <inheritdoc />
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        /// <inheritdoc />
        protected override void OnResetPosition()
        {
            base.OnResetPosition();
        }

        /// <inheritdoc />
        protected override void OnStoppedCurrentSequence()
        {
            base.OnStoppedCurrentSequence();
        }

        /// <inheritdoc />
        protected override void SetAxesInput()
        {
            // Roll input is applied before the lock check, so the cranial/caudal and LAO/RAO axes
            // still receive their factors while the position is Invalid. When unlocked, the same
            // two factors are offered again below.
            SetRollSpeed(RollCranCaudSpeedFactor, RollLaoRaoSpeedFactor);

            if (LockVirtualAxis)
            {
                return;
            }

            // An axis receives its factor only if it allows joystick movement for that value;
            // otherwise this frame makes no call to set its target speed.
            if (LongitudinalAxis.IsJoystickMovementAllowed(TranslateLongitudinalSpeedFactor))
            {
                LongitudinalAxis.SetRelativeTargetSpeedFactor(TranslateLongitudinalSpeedFactor);
            }

            if (SwivelAxis.IsJoystickMovementAllowed(RollSwivelSpeedFactor))
            {
                SwivelAxis.SetRelativeTargetSpeedFactor(RollSwivelSpeedFactor);
            }

            if (CranCaudAxis.IsJoystickMovementAllowed(RollCranCaudSpeedFactor))
            {
                CranCaudAxis.SetRelativeTargetSpeedFactor(RollCranCaudSpeedFactor);
            }

            if (LaoRaoAxis.IsJoystickMovementAllowed(RollLaoRaoSpeedFactor))
            {
                LaoRaoAxis.SetRelativeTargetSpeedFactor(RollLaoRaoSpeedFactor);
            }

            if (DetectorAxis.IsJoystickMovementAllowed(RollDetectorSpeedFactor))
            {
                DetectorAxis.SetRelativeTargetSpeedFactor(RollDetectorSpeedFactor);
            }
        }

        protected override void Update()
        {
            // The joint coupling runs after the base update for the frame.
            base.Update();
            if (Joint1 != null && Joint2 != null)
            {
                // Joint2's target follows Joint1's current value times a fixed ratio; for example,
                // Joint1 at 45 gives Joint2 a target of about 10. Because it reads the current
                // value rather than the target, Joint2 trails Joint1's motion.
                Joint2.Joint.X.TargetValue = Joint1.Joint.X.CurrentValue * 0.2222222238779068;
                // Checked after Joint2's new target is written, so the bounds test sees this
                // frame's coupled value.
                StopWhenBioIKLimitReached();
            }
        }

        private void Awake()
        {
            // A component disabled at Awake skips the lookup, leaving both segments null, and
            // since Awake runs only once the coupling stays off even if the component is enabled
            // later.
            if (!enabled)
            {
                return;
            }

            bioIkInstance = GetComponent<BioIK.BioIK>();
            GetBioIKSegments();
        }

        /// <summary>
        /// The X roll speed drives the cranial/caudal axis and the Z roll speed drives the LAO/RAO
        /// axis, each gated by that axis's joystick permission.
        /// </summary>
        private void SetRollSpeed(float rollXSpeed, float rollZSpeed)
        {
            if (CranCaudAxis.IsJoystickMovementAllowed(rollXSpeed))
            {
                CranCaudAxis.SetRelativeTargetSpeedFactor(rollXSpeed);
            }

            if (LaoRaoAxis.IsJoystickMovementAllowed(rollZSpeed))
            {
                LaoRaoAxis.SetRelativeTargetSpeedFactor(rollZSpeed);
            }
        }

        private void GetBioIKSegments()
        {
            // List Find returns null when no segment has the given name, which leaves Update's
            // coupling disabled.
            Joint1 = bioIkInstance.Segments.Find(x => (x).name.Equals("Pnt_C_04_ArmParts_003"));
            Joint2 = bioIkInstance.Segments.Find(x => (x).name.Equals("Pnt_C_05_ArmParts_004"));
        }

        /// <summary>
        /// Requires both X targets to lie strictly within 5 units of their limits; with limits of
        /// -90 and 90, a target must be in (-85, 85). The parameters shadow the fields of the same
        /// name.
        /// </summary>
        private bool CheckTargetValueBounds(BioSegment Joint1, BioSegment Joint2)
        {
            return Joint1.Joint.X.TargetValue > (Joint1.Joint.X.LowerLimit + 5)
                   && Joint1.Joint.X.TargetValue < (Joint1.Joint.X.UpperLimit - 5)
                   && Joint2.Joint.X.TargetValue > (Joint2.Joint.X.LowerLimit + 5)
                   && Joint2.Joint.X.TargetValue < (Joint2.Joint.X.UpperLimit - 5);
        }

        private void StopWhenBioIKLimitReached()
        {
            bool inBounds = this.CheckTargetValueBounds(this.Joint1, this.Joint2);

            // Acts only on the transition out of bounds: each of the five axes gets one
            // CheckDirectionalMovementAndStop call, and later out-of-bounds frames do nothing
            // until the targets return.
            if (!inBounds && allJointsInLimit)
            {
                allJointsInLimit = false;
                this.SwivelAxis.CheckDirectionalMovementAndStop();
                this.LaoRaoAxis.CheckDirectionalMovementAndStop();
                this.CranCaudAxis.CheckDirectionalMovementAndStop();
                this.DetectorAxis.CheckDirectionalMovementAndStop();
                this.LongitudinalAxis.CheckDirectionalMovementAndStop();
            }

            // Re-arms the latch so the next excursion triggers the stop checks again.
            if (inBounds)
            {
                allJointsInLimit = true;
            }
        }

        #endregion

        /// <summary>
        /// Helper class that has the capability to to automatically create device sequences.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            #region Non-Public Fields

            private readonly IconoCelingArm _ceilingArm;

            #endregion

            #region Non-Public Constructors

            /// <summary>
            /// The NotNull attribute only annotates the parameter; no check is made here.
            /// </summary>
            internal AutomaticSequenceGenerator([NotNull] IconoCelingArm arm)
            {
                _ceilingArm = arm;
            }

            #endregion

            #region Non-Public Methods

            /// <summary>
            /// Moves swivel, cranial/caudal, LAO/RAO and longitudinal together toward fixed
            /// targets, with the detector left as it is. The parallel group is wrapped as the
            /// single step of a sequential collection.
            /// </summary>
            internal IClip CreateMoveOutSequence()
            {
                var moveOutCollection = new ParallelClipCollection();
                moveOutCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.5f));
                moveOutCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                moveOutCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));

                moveOutCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.62f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(moveOutCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// Longitudinal recentering and rotation recentering run at the same time rather than
            /// one after the other.
            /// </summary>
            internal IClip CreateRecenterSequence()
            {
                var homeCollection = new ParallelClipCollection();
                homeCollection.JoinClip(CreateRecenterPositionSequence());
                homeCollection.JoinClip(CreateRecenterRotationSequence());
                return homeCollection;
            }

            /// <summary>
            /// Same targets as the move-out sequence except for the swivel target, which also gets
            /// preferred direction 1.
            /// </summary>
            internal IClip CreateSwitchLeftSideSequence()
            {
                var switchLeftCollection = new ParallelClipCollection();
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.75281f).SetPreferredDirection(1));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));

                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.62f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(switchLeftCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// Differs from the left-side sequence only in the swivel target.
            /// </summary>
            internal IClip CreateSwitchRightSideSequence()
            {
                var switchLeftCollection = new ParallelClipCollection();
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.24719f).SetPreferredDirection(1));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));

                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.62f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(switchLeftCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// Unlike the side switches, the swivel has no preferred direction and the longitudinal
            /// target is higher. The parallel collection itself is returned.
            /// </summary>
            internal IClip CreatePatientTransferSequence()
            {
                var switchLeftCollection = new ParallelClipCollection();
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.75281f));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));
                switchLeftCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.94f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(switchLeftCollection);

                return switchLeftCollection;
            }

            /// <summary>
            /// Uses the same targets as the move-out sequence but adds preferred direction 1 on the
            /// swivel.
            /// </summary>
            internal IClip CreateSwitchHeadSideSequence()
            {
                var switchRightCollection = new ParallelClipCollection();
                switchRightCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.5f).SetPreferredDirection(1));
                switchRightCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                switchRightCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));

                switchRightCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.62f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(switchRightCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// Moves only the longitudinal axis; rotations are left untouched.
            /// </summary>
            internal IClip CreateRecenterPositionSequence()
            {
                var recenterCollection = new ParallelClipCollection();
                recenterCollection.JoinClip(new AxisClip(_ceilingArm.LongitudinalAxis, 0.62f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(recenterCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// Moves the three rotation axes used by the other sequences, leaving longitudinal and
            /// detector alone.
            /// </summary>
            internal IClip CreateRecenterRotationSequence()
            {
                var recenterCollection = new ParallelClipCollection();
                recenterCollection.JoinClip(new AxisClip(_ceilingArm.SwivelAxis, 0.5f));
                recenterCollection.JoinClip(new AxisClip(_ceilingArm.CranCaudAxis, 0.5f));
                recenterCollection.JoinClip(new AxisClip(_ceilingArm.LaoRaoAxis, 0.45870f));

                var sequentialClipCollection = new SequentialClipCollection();
                sequentialClipCollection.AppendClip(recenterCollection);

                return sequentialClipCollection;
            }

            /// <summary>
            /// A single detector clip at speed factor 10. The portrait and landscape sequences
            /// differ only in the detector target value.
            /// </summary>
            internal IClip CreateSwitchDetectorPortraitSequence()
            {
                var switchDetectorCollection = new SequentialClipCollection();
                switchDetectorCollection.AppendClip(new AxisClip(_ceilingArm.DetectorAxis, 0.5f).SetSpeedFactor(10f));
                return switchDetectorCollection;
            }

            internal IClip CreateSwitchDetectorLandscapeSequence()
            {
                var switchDetectorCollection = new SequentialClipCollection();
                switchDetectorCollection.AppendClip(new AxisClip(_ceilingArm.DetectorAxis, 0.75f).SetSpeedFactor(10f));
                return switchDetectorCollection;
            }

            #endregion
        }
    }
}
