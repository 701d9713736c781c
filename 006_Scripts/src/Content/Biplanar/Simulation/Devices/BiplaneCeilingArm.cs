/*
 * Simulates a multi-jointed ceiling-mounted imaging arm as a set of animated axes: a rack
 * translation, a yaw rotation, three roll arcs, two sensor translations and a sensor rotation.
 * Manual control flows from four externally set speed factors through SetAxesInput into per-axis
 * relative target speeds. Automated moves are clips built from sequential and parallel collections
 * of AxisClip, registered per BiplaneCeilingArmDevicePosition and gated by whether the ring sits
 * inside or outside the marker. The yaw state (IsSwitched) is read while clips run to flip roll
 * direction and pick yaw targets, and Update re-aligns the sensor rotation after the base update
 * every frame.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Sequence;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal sealed class BiplaneCeilingArm : AnimatedAxesDevice<BiplaneCeilingArmDevicePosition>
    {

        //-----------------------------------------------------------------------

        #region Axis references

        // NOTE: when changing these axes, check usage in BiplaneCeilingArmControlPanelView

        [SerializeField, Header("Axes")] private TranslationAxis rackTranslation;

        internal TranslationAxis RackTranslation => rackTranslation;

        [SerializeField] private RotationAxis yRotation;

        internal RotationAxis YRotation => yRotation;

        [SerializeField] private RotationAxis outerArcRotation;

        internal RotationAxis OuterArcRotation => outerArcRotation;

        [SerializeField] private RotationAxis middleArcRotation;

        internal RotationAxis MiddleArcRotation => middleArcRotation;

        [SerializeField] private RotationAxis innerArcRotation;

        internal RotationAxis InnerArcRotation => innerArcRotation;

        [SerializeField] private TranslationAxis outerSensorTranslation;

        internal TranslationAxis OuterSensorTranslation => outerSensorTranslation;

        [SerializeField] private TranslationAxis innerSensorTranslation;

        internal TranslationAxis InnerSensorTranslation => innerSensorTranslation;

        [SerializeField] private RotationAxis sensorRotation;

        internal float MaxRollSpeed
        {
            // The three arcs act as one roll joint, so the combined roll speed is the sum of their
            // individual maxima.
            get { return OuterArcRotation.MaximalSpeed + MiddleArcRotation.MaximalSpeed + InnerArcRotation.MaximalSpeed; }
        }

        internal bool BlockedRollForwardMovement
        {
            get
            {
                // Roll counts as blocked only when all three arcs are blocked; while any single
                // arc can still move, the roll can continue.
                return OuterArcRotation.BlockedForwardMovement && MiddleArcRotation.BlockedForwardMovement &&
                       InnerArcRotation.BlockedForwardMovement;
            }
        }

        internal bool BlockedRollBackwardMovement
        {
            get
            {
                return OuterArcRotation.BlockedBackwardMovement && MiddleArcRotation.BlockedBackwardMovement &&
                       InnerArcRotation.BlockedBackwardMovement;
            }
        }

        #endregion Axis references

        //-----------------------------------------------------------------------

        internal bool IsInside
        {
            get
            {
                // Both points are taken into the arm's own local space, so the test ignores where
                // the arm sits in the world; the ring is inside when its local x is smaller than
                // the marker's.
                Vector3 ringPositionInNormSpace = transform.InverseTransformPoint(innerArcRotation.transform.position);
                Vector3 insideMarkerPositionInNormSpace = transform.InverseTransformPoint(insideMarker.position);
                return ringPositionInNormSpace.x < insideMarkerPositionInNormSpace.x;
            }
        }

        /// <summary>
        /// Reference point read only by IsInside; its local x is the inside/outside boundary.
        /// </summary>
        [SerializeField] private Transform insideMarker;

        /// <summary>
        /// sensorRotation is left out because RotateSensor sets its value directly every frame
        /// instead of driving it by speed.
        /// </summary>
        internal override bool AllAxesStopped => rackTranslation.Stopped 
                                        && yRotation.Stopped 
                                        && innerArcRotation.Stopped 
                                        && middleArcRotation.Stopped 
                                        && outerArcRotation.Stopped
                                        && outerSensorTranslation.Stopped
                                        && innerSensorTranslation.Stopped;

        /// <summary>
        /// Written from outside and read each SetAxesInput call; the same factor drives both sensor
        /// translations.
        /// </summary>
        internal float SensorTranslationSpeedFactor
        {
            get;
            set;
        }

        internal float YawRotationSpeedFactor
        {
            get;
            set;
        }

        internal float RollRotationSpeedFactor
        {
            get;
            set;
        }

        internal float TranslateSpeedFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Any factor that is not approximately zero counts as manual input, so a tiny leftover
        /// value still counts and an exact 0 does not.
        /// </summary>
        protected override bool HasManualInput => !Mathf.Approximately(YawRotationSpeedFactor, 0.0f)
                                                  || !Mathf.Approximately(RollRotationSpeedFactor, 0.0f)
                                                  || !Mathf.Approximately(TranslateSpeedFactor, 0.0f)
                                                  || !Mathf.Approximately(SensorTranslationSpeedFactor, 0.0f);

        private bool IsSwitched
        {
            get
            {
                // 0.25 is halfway between home and the home ± 0.5 yaw positions that the recenter
                // and switch sequences move to, so the arm counts as switched once yaw is nearer
                // that turned position than home.
                return yRotation.GetMinDistanceTo(yRotation.HomePosition) > 0.25f;
            }
        }

        protected override bool CanPlaySequenceInCurrentState(BiplaneCeilingArmDevicePosition sequence)
        {
            // Home and recenter are allowed only while the ring is inside; move-in is allowed only
            // while it is outside. Every other position is always playable.
            if (sequence == BiplaneCeilingArmDevicePosition.Home && !IsInside)
            {
                return false;
            }

            if (sequence == BiplaneCeilingArmDevicePosition.RecenterPosition && !IsInside)
            {
                return false;
            }
            
            if (sequence == BiplaneCeilingArmDevicePosition.MoveIn && IsInside)
            {
                return false;
            }

            return true;
        }

        // NOTE: the start type, and the loop direction of the ceiling arm are
        // quite circumbstantial
        // AXIS START MUST BE IN FORWARD DIRECTION!

        protected override IEnumerable<SystemPositionSequence<BiplaneCeilingArmDevicePosition>>
            CreateAutomatedSequences()
        {
            // Each position maps to a freshly built clip; targets given as lambdas are evaluated
            // when the clip runs, while plain floats are fixed here when the sequence is created.
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.MoveIn, CreateMoveInSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.MoveOut, CreateMoveOutSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.Home, CreateBackToHomeSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.RecenterPosition, CreateRecenterSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.PrepareSwitchCardAngio, CreatePrepareSwitchCardAngioSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.SwitchCardAngio, CreateSwitchCardAngioSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.Lao100degree, CreateLao100DegreeSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.Rao100degree, CreateRao100DegreeSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.FluroscopyGuidance, CreateMoveToFluroscopyGuidanceSequence());
            yield return new SystemPositionSequence<BiplaneCeilingArmDevicePosition>(
                BiplaneCeilingArmDevicePosition.CeilingLao50Degree, CreateCeilingLao50DegreeSequence());
        }

        protected override void SetAxesInput()
        {
            // Manual factors are forwarded unchanged, except that Roll inverts its factor while
            // the arm is switched.
            Translate(TranslateSpeedFactor);
            Yaw(YawRotationSpeedFactor);
            Roll(RollRotationSpeedFactor);
            TranslateSensor();
        }

        protected override void Update()
        {
            // Runs after the base update so the sensor correction sees whatever the base update
            // has done this frame.
            base.Update();

            RotateSensor();
        }

        [NotNull]
        private IClip CreateBackToHomeSequence()
        {
            // Sensors are recentered before the rotations start; the rack is not moved here.
            var sequence = new SequentialClipCollection();
            sequence.AppendClip(CreateRecenterSensor());
            sequence.AppendClip(CreateRecenterRotationSequence());

            return sequence;
        }

        [NotNull]
        private IClip CreateMoveInSequence()
        {
            SequentialClipCollection sequence = new SequentialClipCollection();

            // Rotations finish before the rack moves, so the arm is recentered in orientation
            // before it travels in.
            sequence.AppendClip(CreateRecenterRotationSequence());
            sequence.AppendClip(CreateRecenterPositionSequence());

            return sequence;
        }

        [NotNull]
        private IClip CreateMoveOutSequence()
        {
            // Read when the clip runs, so the offset follows the yaw state at that time: with home
            // 0.5, a switched arm goes to 0.6 and an unswitched one to 0.4.
            float TargetRotation(IAxis axis)
            {
                var a = (RotationAxis)axis;
                return a.HomePosition + (IsSwitched ? 0.1f : -0.1f);
            }

            var parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, TargetRotation));
            parallel.JoinClip(new AxisClip(middleArcRotation, TargetRotation));
            parallel.JoinClip(new AxisClip(innerArcRotation, TargetRotation));

            SequentialClipCollection sequence = new SequentialClipCollection();

            // The rack goes to 0.0 first; only after that do the three arcs turn together.
            sequence.AppendClip(new AxisClip(rackTranslation, 0.0f));
            sequence.AppendClip(parallel);

            return sequence;
        }

        [NotNull]
        private IClip CreatePrepareSwitchCardAngioSequence()
        {
            float homePosition = rackTranslation.HomePosition;
            float range = rackTranslation.Range;

            float factor = 1.0f / range;
            // The offset is 0.65 divided by the range: a range of 2 gives 0.325, so the target is
            // home + 0.325.
            float toMove = factor * 0.65f;

            return new AxisClip(rackTranslation, homePosition + toMove);
        }

        [NotNull]
        private IClip CreateRecenterPositionSequence()
        {
            // The target-less constructor is the same form used for the arc and sensor recenter
            // clips.
            return new AxisClip(rackTranslation);
        }

        [NotNull]
        private IClip CreateRecenterRotationSequence()
        {
            ParallelClipCollection sequence = new ParallelClipCollection();

            sequence.JoinClip(new AxisClip(innerArcRotation));
            sequence.JoinClip(new AxisClip(middleArcRotation));
            sequence.JoinClip(new AxisClip(outerArcRotation));
            // Yaw goes to whichever is closer, home or the point half a unit away on the current
            // side. Home 0, current 0.3: other is 0.5, distances 0.3 and 0.2, so 0.5. Current
            // -0.1: other is -0.5, distances 0.1 and 0.4, so home. A tie picks the other point.
            sequence.JoinClip(new AxisClip(yRotation, a =>
            {
                float currentPosition = a.CurrentPosition;
                float homePosition = yRotation.HomePosition;
                float otherPosition = currentPosition < homePosition ? homePosition - 0.5f : homePosition + 0.5f;

                float distanceToHome = Mathf.Abs(homePosition - currentPosition);
                float distanceToOther = Mathf.Abs(otherPosition - currentPosition);

                return distanceToHome < distanceToOther ? homePosition : otherPosition;
            }));

            return sequence;
        }

        [NotNull]
        private IClip CreateRecenterSensor()
        {
            ParallelClipCollection sequence = new ParallelClipCollection();

            sequence.JoinClip(new AxisClip(outerSensorTranslation));
            sequence.JoinClip(new AxisClip(innerSensorTranslation));

            return sequence;
        }

        [NotNull]
        private IClip CreateRecenterSequence()
        {
            var sequence = new SequentialClipCollection();

            // Unlike move-in, rotation and rack move at the same time here, and only after the
            // sensors have finished.
            ParallelClipCollection parallel = new ParallelClipCollection();
            parallel.JoinClip(CreateRecenterRotationSequence());
            parallel.JoinClip(CreateRecenterPositionSequence());

            sequence.AppendClip(CreateRecenterSensor());
            sequence.AppendClip(parallel);

            return sequence;
        }

        [NotNull]
        private IClip CreateSwitchCardAngioSequence()
        {
            SequentialClipCollection sequence = new SequentialClipCollection();

            // Each arc gets the same offset, 90 over the summed ranges, so offset × summed ranges
            // gives back 90. With three ranges of 120 the sum is 360 and the offset is 0.25.
            float range = outerArcRotation.Range + middleArcRotation.Range + innerArcRotation.Range;
            float factor = 1.0f / range;

            float numOfDegree = 90.0f;
            float distance = factor * numOfDegree;


            ParallelClipCollection parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, outerArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(middleArcRotation, middleArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(innerArcRotation, innerArcRotation.HomePosition + distance));

            sequence.AppendClip(parallel);

            // The arcs roll out first, then yaw turns, then the arcs return. A switched arm yaws
            // back to home in the positive direction; otherwise it yaws to home - 0.5 in the
            // negative direction. Both the target and the direction are read when the clip runs
            // and are logged.
            AxisClip y = new AxisClip(yRotation, a =>
            {
                Debug.Log("SWITCHED: " + IsSwitched);
                return IsSwitched ? yRotation.HomePosition : yRotation.HomePosition - 0.5f;
            }).SetDynamicPreferredDirection(a => IsSwitched ? 1 : -1);

            sequence.AppendClip(y);


            ParallelClipCollection parallel2 = new();

            // Target-less arc clips, as in the recenter sequence, run after the yaw turn has
            // finished.
            parallel2.JoinClip(new AxisClip(outerArcRotation));
            parallel2.JoinClip(new AxisClip(middleArcRotation));
            parallel2.JoinClip(new AxisClip(innerArcRotation));

            sequence.AppendClip(parallel2);

            return sequence;
        }

        [NotNull]
        private IClip CreateLao100DegreeSequence()
        {
            SequentialClipCollection sequence = new SequentialClipCollection();

            // Kippung von 100 Grad - Arm bewegt sich von rechts in die Mitte

            float numOfDegree = 100.0f;
            // Same split as the switch sequence: 100 over the summed ranges per arc. A sum of 360
            // gives about 0.278 added to each arc's home.
            float range = outerArcRotation.Range + middleArcRotation.Range + innerArcRotation.Range;
            float factor = 1.0f / range;

            float distance = factor * numOfDegree;

            ParallelClipCollection parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, outerArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(middleArcRotation, middleArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(innerArcRotation, innerArcRotation.HomePosition + distance));

            sequence.AppendClip(parallel);

            return sequence;
        }

        private IClip CreateCeilingLao50DegreeSequence()
        {
            SequentialClipCollection sequence = new SequentialClipCollection();

            float numOfDegree = 50.0f;
            // Half the LAO 100 offset: with a sum of 360 each arc moves about 0.139 from home.
            float range = outerArcRotation.Range + middleArcRotation.Range + innerArcRotation.Range;
            float factor = 1.0f / range;

            float distance = factor * numOfDegree;

            ParallelClipCollection parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, outerArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(middleArcRotation, middleArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(innerArcRotation, innerArcRotation.HomePosition + distance));

            sequence.AppendClip(parallel);


            return sequence;
        }

        [NotNull]
        private IClip CreateRao100DegreeSequence()
        {
            SequentialClipCollection sequence = new SequentialClipCollection();

            // The negative angle sends every arc to the other side of home, mirroring the LAO 100
            // offsets.
            float numOfDegree = -100.0f;
            float range = outerArcRotation.Range + middleArcRotation.Range + innerArcRotation.Range;
            float factor = 1.0f / range;

            float distance = factor * numOfDegree;

            ParallelClipCollection parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, outerArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(middleArcRotation, middleArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(innerArcRotation, innerArcRotation.HomePosition + distance));

            sequence.AppendClip(parallel);

            return sequence;
        }

        [NotNull]
        internal IClip CreateMoveToFluroscopyGuidanceSequence()
        {
            // Unlike the other automated sequences, this one is internal, so it can also be built
            // from outside the automated registry.
            float range = outerArcRotation.Range + middleArcRotation.Range + innerArcRotation.Range;
            float factor = 1.0f / range;

            float numOfDegreeX = -25.0f; // LAO / RAO
            float numOfDegreeZ = -168.0f; // Kinn Korrektur usw.

            // Only the roll angle uses the summed-range split; -25 over a sum of 360 gives about
            // -0.069 per arc.
            float distance = factor * numOfDegreeX;

            ParallelClipCollection parallel = new ParallelClipCollection();

            parallel.JoinClip(new AxisClip(outerArcRotation, outerArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(middleArcRotation, middleArcRotation.HomePosition + distance));
            parallel.JoinClip(new AxisClip(innerArcRotation, innerArcRotation.HomePosition + distance));
            // The yaw target is computed once while the clip is built, not when it runs, so it
            // does not follow later changes to the axis.
            parallel.JoinClip(new AxisClip(yRotation, CalculateCurrentPositionForRotationAxisBasedOnAngle(yRotation, numOfDegreeZ)));

            return parallel;
        }


        /// <summary>
        /// Maps an angle to an axis position as the fraction (|Range| - |Origin|) / |Range| plus
        /// angle / Range. Range 360, Origin 90, angle -168: 0.75 + (-0.467) = 0.283.
        /// </summary>
        public float CalculateCurrentPositionForRotationAxisBasedOnAngle(RotationAxis _axis, float angle)
        {
            float currentAngle = (Mathf.Abs(_axis.Range) - Mathf.Abs(_axis.Origin)) / Mathf.Abs(_axis.Range) + angle / _axis.Range;

            // Only results above 1 wrap, by a single subtraction; results below 0 are returned
            // unchanged.
            if(currentAngle > 1.0f)
            {
                currentAngle -= 1.0f;
            }

            return currentAngle;
        }

        private void Roll(float speedFactor)
        {
            // When yaw is turned the arm faces the other way, so the same input is inverted to
            // keep the roll direction consistent for the operator.
            if (IsSwitched)
            {
                speedFactor *= -1.0f;
            }
                
            // All three arcs get the same factor, so they move together as one roll joint.
            innerArcRotation.SetRelativeTargetSpeedFactor(speedFactor);
            middleArcRotation.SetRelativeTargetSpeedFactor(speedFactor);
            outerArcRotation.SetRelativeTargetSpeedFactor(speedFactor);
        }

        private void RotateSensor()
        {
            // The target direction is the arm's local -X in world space.
            Vector3 normal = transform.TransformDirection(-Vector3.right);
            Vector3 sensorNormal = sensorRotation.transform.up;

            float dot = Vector3.Dot(normal, sensorNormal);
            // Removes the component along the sensor's up axis, leaving the target direction
            // projected onto the sensor's rotation plane.
            Vector3 projection = normal - sensorNormal * dot;

            Transform rotation = sensorRotation.transform;
            // Signed angle in degrees from the sensor's right to that projection, measured around
            // the sensor's up axis.
            float angle = Vector3.SignedAngle(rotation.right, projection, rotation.up);

            // Dividing by 360 treats one full turn as 1.0 of position, so each frame the sensor
            // snaps by the whole remaining angle and its right axis lines up with the projected
            // direction.
            sensorRotation.SetCurrentValue(sensorRotation.CurrentPosition + angle / 360f);

        }

        private void Translate(float speedFactor)
        {
            // Manual translation moves only the rack; the sensor slides are driven separately by
            // TranslateSensor.
            rackTranslation.SetRelativeTargetSpeedFactor(speedFactor);
        }

        private void TranslateSensor()
        {
            // Reads the property directly rather than taking a parameter; both slides share one
            // factor so they move in step.
            InnerSensorTranslation.SetRelativeTargetSpeedFactor(SensorTranslationSpeedFactor);
            OuterSensorTranslation.SetRelativeTargetSpeedFactor(SensorTranslationSpeedFactor);
        }

        private void Yaw(float speedFactor)
        {
            // Unlike Roll, yaw input is never inverted by the switched state.
            yRotation.SetRelativeTargetSpeedFactor(speedFactor);
        }
    }
}
