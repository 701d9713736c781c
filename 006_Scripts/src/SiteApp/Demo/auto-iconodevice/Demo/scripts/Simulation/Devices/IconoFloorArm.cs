/*
 * Simulates a floor-mounted arm with two vertical-axis joints, lower and upper, that place the arc
 * in the horizontal plane, plus arc rotation, arc tilt and sensor axes. These are driven either by
 * speed factors or by scripted clips. Manual X/Z input moves two virtual axes, and their
 * UpdateTransform event calls SetVirtualAxisTranslation, which solves a two-link circle
 * intersection for the joint values and picks one of two elbow solutions by _currentPosition.
 * After a sequence completes or stops, or after a reset, SetVirtualAxisValue works the other way:
 * it reads where the arc ended up, writes that back into the virtual axes and re-decides the elbow
 * side or Invalid, which locks virtual translation. AutomaticSequenceGenerator builds the clips
 * that CreateAutomatedSequences hands to the base class.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Sequence;
using Zallabex.TrainingApp.Simulation.Axis;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    /// <summary>
    ///     Represents the IconoFloor Arm device in INFX simulation.
    /// </summary>
    internal sealed class IconoFloorArm : AnimatedAxesDevice<IconoFloorArmDevicePosition>
    {
        /// <summary>
        /// Degrees added, together with 270, to the atan2 angle of the lower link in
        /// CalculateVirtualAxisRotation before that angle becomes an axis value.
        /// </summary>
        private const float InitialRotationOffset = 37f;

        /// <summary>
        /// Elbow configuration used to choose between the two joint solutions; Invalid blocks
        /// virtual X/Z translation through LockVirtualAxis and makes IsInside false.
        /// FormerlySerializedAs lets Unity load values saved under the name currentPosition into
        /// this field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("currentPosition")]
        [UnityEngine.Header("General")]
        [UnityEngine.SerializeField]
        private IconoFloorArmPosition _currentPosition = IconoFloorArmPosition.HeadSide;

        /// <summary>
        /// Receives the x part of the roll speed in SetRollSpeed; its transform also marks the
        /// arm's end point, read by UpperRotationRadius and SetVirtualAxisValue.
        /// </summary>
        [UnityEngine.SerializeField]
        private RotationAxis arcRotation;

        /// <summary>
        /// Receives the y part of the roll speed in SetRollSpeed and is the axis most angle presets
        /// target.
        /// </summary>
        [UnityEngine.SerializeField]
        private RotationAxis arcTilt;

        /// <summary>
        /// Base joint: its pivot is the centre of the inverse-kinematics circle, and
        /// SetVirtualAxisTranslation writes its value.
        /// </summary>
        [UnityEngine.Header("Axes")]
        [UnityEngine.SerializeField]
        private RotationAxis lowerYRotationAxis;

        /// <summary>
        /// Not driven by input; RotateSensor sets it from the two Y joints' angles every frame.
        /// </summary>
        [UnityEngine.SerializeField]
        private RotationAxis sensorRotation;

        [UnityEngine.SerializeField]
        private TranslationAxis sensorTranslation;

        /// <summary>
        /// Elbow joint: its horizontal distances to the lower joint and to the arc give the two
        /// link lengths, and its yaw decides how SetRollSpeed splits roll input.
        /// </summary>
        [UnityEngine.SerializeField]
        private RotationAxis upperYRotationAxis;

        /// <summary>
        /// Virtual axes with no transform of their own: their values, scaled by the unit factor set
        /// in Awake, stand for the arc's target point, and changing them re-solves both Y joints.
        /// </summary>
        [UnityEngine.SerializeField]
        private VirtualAxis xTranslation;

        [UnityEngine.SerializeField]
        private VirtualAxis zTranslation;
        
        /// <summary>
        /// True only when the virtual X/Z axes, both arc axes, sensor rotation and sensor
        /// translation have all stopped.
        /// </summary>
        internal override bool AllAxesStopped =>
            xTranslation.Stopped && zTranslation.Stopped && arcTilt.Stopped && arcRotation.Stopped &&
            sensorRotation.Stopped && sensorTranslation.Stopped;

        internal RotationAxis ArcRotation => arcRotation;

        internal RotationAxis ArcTilt => arcTilt;

        internal IconoFloorArmPosition CurrentPosition => _currentPosition;

        internal bool IsInside => _currentPosition != IconoFloorArmPosition.Invalid;

        internal RotationAxis LowerYRotationAxis => lowerYRotationAxis;

        /// <summary>
        /// RollXZSpeedFactor is passed to SetRollSpeed as the X roll input and RollZSpeedFactor as
        /// the Z roll input; these and the translation factors below are handed on as relative
        /// target speeds.
        /// </summary>
        internal float RollXZSpeedFactor { get; set; }

        internal float RollZSpeedFactor { get; set; }

        internal TranslationAxis SensorTranslation => sensorTranslation;

        internal float SensorTranslationSpeedFactor { get; set; }

        internal float TranslateXSpeedFactor { get; set; }

        internal float TranslateZSpeedFactor { get; set; }

        internal VirtualAxis XTranslation => xTranslation;

        internal VirtualAxis ZTranslation => zTranslation;
        
        /// <summary>
        /// Manual input is present when any of the five speed factors differs from zero by more
        /// than Mathf.Approximately allows.
        /// </summary>
        protected override bool HasManualInput =>
            !UnityEngine.Mathf.Approximately(TranslateXSpeedFactor, 0f) ||
            !UnityEngine.Mathf.Approximately(TranslateZSpeedFactor, 0f) ||
            !UnityEngine.Mathf.Approximately(RollZSpeedFactor, 0f) ||
            !UnityEngine.Mathf.Approximately(SensorTranslationSpeedFactor, 0f) ||
            !UnityEngine.Mathf.Approximately(RollXZSpeedFactor, 0f);

        /// <summary>
        /// Virtual X/Z translation is blocked while the elbow configuration is unidentified;
        /// SetAxesInput and SetVirtualAxisTranslation both check this.
        /// </summary>
        private bool LockVirtualAxis => _currentPosition == IconoFloorArmPosition.Invalid;

        /// <summary>
        /// Length of the first link: the world-space distance between the lower and upper pivots
        /// with height dropped. Pivots at (0,0,0) and (1.2,0.5,0.9) give sqrt(1.44 + 0.81) = 1.5.
        /// </summary>
        private float LowerRotationRadius
        {
            get
            {
                UnityEngine.Vector3 dirVector =
                    lowerYRotationAxis.transform.position - upperYRotationAxis.transform.position;
                dirVector.y = 0;
                return dirVector.magnitude;
            }
        }

        private RotationAxis UpperYRotationAxis => upperYRotationAxis;

        /// <summary>
        /// Length of the second link, measured the same way from the upper joint to the arc
        /// rotation pivot.
        /// </summary>
        private float UpperRotationRadius
        {
            get
            {
                UnityEngine.Vector3 dirVector =
                    upperYRotationAxis.transform.position - arcRotation.transform.position;
                dirVector.y = 0;
                return dirVector.magnitude;
            }
        }

        /// <summary>
        /// Lower pivot in the parent's local space, or in world space without a parent; all X/Z
        /// end-point math uses this frame's x and z.
        /// </summary>
        private UnityEngine.Vector3 RelativeLowerYRotPos =>
            transform.parent == null
                ? lowerYRotationAxis.transform.position
                : transform.parent.InverseTransformPoint(lowerYRotationAxis.transform.position);

        /// <summary>
        /// Every sequence is accepted regardless of the current state.
        /// </summary>
        protected override bool CanPlaySequenceInCurrentState(IconoFloorArmDevicePosition sequence)
        {
            return true;
        }

        /// <summary>
        /// Pairs each position value with its clip. Because this is an iterator, each generator
        /// method, including the ComputeBounds calls in the head-side and left-side switches, runs
        /// when enumeration reaches its yield. Those targets therefore come from the arm's geometry
        /// at that moment, not from when the clip plays.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<IconoFloorArmDevicePosition>>
            CreateAutomatedSequences()
        {
            // One generator serves every clip and reaches the arm's private axes through its _arm
            // field.
            var generator = new AutomaticSequenceGenerator(this);

            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.RecenterRotation, generator.CreateRecenterRotationSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.RecenterPosition, generator.CreateRecenterPositionSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.HeadSide, generator.CreateSwitchHeadSideSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.BiplaneHeadSide, generator.CreateSwitchBiplaneHeadSideSequence());            
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.LeftSide, generator.CreateSwitchLeftSideSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.PatientTransfer, generator.CreatePatientTransferSequence());
            // Home combines the translation and rotation recenters in one parallel collection.
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.Home, generator.CreateRecenterSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.MoveOut, generator.CreateMoveOutSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.Lao45degree, generator.CreateLao45degreeSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.Lao100degree, generator.CreateLao100degreeSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.Rao100degree, generator.CreateRao100degreeSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.PlaneALao110Degrees, generator.CreatePlaneALao110DegreesSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.FluroscopyGuidance, generator.CreateMoveToFluroscopyGuidanceSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.SineSpinRao110ToLao110, generator.CreateSineSpinRao110ToLao110());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.SineSpinLao110ToRao110, generator.CreateSineSpinLao110ToRao110());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.FloorLao40degree, generator.CreateLao40degreeSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.FloorRao110Degrees, generator.CreateRao110DegreesSequence());
            yield return new SystemPositionSequence<IconoFloorArmDevicePosition>(
                IconoFloorArmDevicePosition.Rao100ToLao100, generator.CreateRao100ToLao100Sequence());
        }

        /// <summary>
        /// Once a clip finishes, the joints' real pose can differ from the virtual X/Z values, so
        /// SetVirtualAxisValue re-derives them from the arc's position and re-identifies the elbow
        /// side.
        /// </summary>
        protected override void OnCompletedCurrentSequence()
        {
            base.OnCompletedCurrentSequence();
            SetVirtualAxisValue();
        }

        /// <summary>
        /// Applies the current virtual X/Z values to the two Y joints once at start; this does
        /// nothing if the elbow side is Invalid or the point is out of reach.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SetVirtualAxisTranslation();
        }

        /// <summary>
        /// A reset moves axes directly, so the virtual values and elbow side are re-derived from
        /// the resulting pose.
        /// </summary>
        protected override void OnResetPosition()
        {
            base.OnResetPosition();
            SetVirtualAxisValue();
        }

        protected override void OnStoppedCurrentSequence()
        {
            base.OnStoppedCurrentSequence();
            SetVirtualAxisValue();
        }

        /// <summary>
        /// Turns the speed factors into axis targets. Roll speeds and sensor translation are always
        /// applied, while the X/Z translation factors are ignored whenever the elbow side is
        /// Invalid.
        /// </summary>
        protected override void SetAxesInput()
        {
            SetRollSpeed(RollXZSpeedFactor, RollZSpeedFactor);
            if (!LockVirtualAxis)
            {
                xTranslation.SetRelativeTargetSpeedFactor(TranslateXSpeedFactor);
                zTranslation.SetRelativeTargetSpeedFactor(TranslateZSpeedFactor);
            }

            sensorTranslation.SetRelativeTargetSpeedFactor(SensorTranslationSpeedFactor);
        }

        /// <summary>
        /// RotateSensor runs after base.Update every frame, so the sensor angle is recomputed from
        /// the joint angles as they stand after it.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            RotateSensor();
        }

        /// <summary>
        /// Wraps any value into [0, 1) as a fraction of a turn, negatives included, where C# %
        /// keeps the sign: -0.25 gives (-0.25 + 1) % 1 = 0.75, 1.3 gives 0.3 and 1.0 gives 0.
        /// </summary>
        private static float ClampLoopedAxisPosition(float position)
        {
            return (position % 1f + 1f) % 1f;
        }

        /// <summary>
        /// One-time setup of the virtual axes. The unit factor ties the virtual scale to the total
        /// reach L1 + L2, ValidateVirtualTranslationValue becomes each axis's validation function,
        /// and every transform update re-solves the joints.
        /// </summary>
        private void Awake()
        {
            // A disabled component skips this setup, leaving the virtual axes without unit factor,
            // validation or UpdateTransform handler.
            if (!enabled)
            {
                return;
            }

            float radiusSum = LowerRotationRadius + UpperRotationRadius;

            // With links 1.5 and 0.5 the factor is 1 / 2 = 0.5, so a virtual value of 0.4 means
            // 0.4 / 0.5 = 0.8 units from the lower pivot along that axis.
            float unitFactor = 1f / radiusSum;

            xTranslation.SetUnitFactor(unitFactor);
            xTranslation.SetValidationFunction(ValidateVirtualTranslationValue);
            xTranslation.UpdateTransform += SetVirtualAxisTranslation;

            zTranslation.SetUnitFactor(unitFactor);
            zTranslation.SetValidationFunction(ValidateVirtualTranslationValue);
            zTranslation.UpdateTransform += SetVirtualAxisTranslation;
        }

        /// <summary>
        /// Returns the joint values, as Vector2(lower, upper), that put the arc at the virtual
        /// axes' home point with the given elbow side; the head-side and left-side switch clips use
        /// them as targets.
        /// </summary>
        private UnityEngine.Vector2 ComputeBounds(IconoFloorArmPosition position)
        {
            // X is subtracted and Z added, the same sign convention as
            // CalculateTranslationEndPoint and its inverse in SetVirtualAxisValue.
            float xTarget = RelativeLowerYRotPos.x - xTranslation.HomePosition / xTranslation.UnitFactor;
            float zTarget = RelativeLowerYRotPos.z + zTranslation.HomePosition / zTranslation.UnitFactor;

            var targetEndPoint = new UnityEngine.Vector2(xTarget, zTarget);

            float lowerAxisValue, upperAxisValue;
            CalculateVirtualAxisRotation(targetEndPoint, position, out lowerAxisValue, out upperAxisValue);
            return new UnityEngine.Vector2(lowerAxisValue, upperAxisValue);
        }

        /// <summary>
        /// Converts the current virtual values to the arc's target point in the X/Z plane. A lower
        /// pivot at x = 0, z = 0 with unit factor 0.5, X = 0.2 and Z = 0.5 gives (0 - 0.4, 0 + 1.0)
        /// = (-0.4, 1.0); SetVirtualAxisValue maps that back to 0.2 and 0.5.
        /// </summary>
        private UnityEngine.Vector2 CalculateTranslationEndPoint()
        {
            float xTarget = RelativeLowerYRotPos.x - xTranslation.CurrentPosition / xTranslation.UnitFactor;
            float zTarget = RelativeLowerYRotPos.z + zTranslation.CurrentPosition / zTranslation.UnitFactor;
            return new UnityEngine.Vector2(xTarget, zTarget);
        }

        /// <summary>
        /// Solves the two-link arm by intersecting a circle of radius L1 around the lower pivot
        /// with one of radius L2 around the target point. Either intersection is a possible elbow,
        /// and position picks one. Both link angles then become wrapped axis values in [0, 1). A
        /// target beyond L1 + L2, nearer than |L1 - L2|, or on the pivot makes the square root or
        /// division give NaN or infinity; SetVirtualAxisTranslation screens its points with
        /// ValidateVirtualTranslationValue first.
        /// </summary>
        private void CalculateVirtualAxisRotation(UnityEngine.Vector2 targetEndPoint, IconoFloorArmPosition position,
            out float lowerValue, out float upperValue)
        {
            float L1 = LowerRotationRadius; // Radius r
            float L2 = UpperRotationRadius; // Radius R
            float L1Square = L1 * L1;
            float L2Square = L2 * L2;

            var centerPoint = new UnityEngine.Vector2(RelativeLowerYRotPos.x, RelativeLowerYRotPos.z);
            UnityEngine.Vector2 endPoint = targetEndPoint;

            //DirVector P_C
            UnityEngine.Vector2 lineVec = endPoint - centerPoint;

            // a is the distance from the pivot, along the pivot-to-target line, to the chord
            // joining both intersections, and h is half that chord. L1 = L2 = 1 at distance 1 give
            // a = (1 - 1 + 1) / 2 = 0.5 and h = sqrt(1 - 0.25) ≈ 0.866.
            float a = (L1Square - L2Square + lineVec.sqrMagnitude) / (2 * lineVec.magnitude);
            float h = UnityEngine.Mathf.Sqrt(L1Square - a * a);

            // //Middle point on line of intersection  P + A ⋅ (C-P)/|C-P| 
            UnityEngine.Vector2 middleIntersectionPoint = centerPoint + a * lineVec.normalized;

            // The offsets step h along the perpendicular of the pivot-to-target line, so the two
            // candidates lie mirrored on either side of it.
            float offsetX = h * ((endPoint.y - centerPoint.y) / lineVec.magnitude);
            float offsetY = h * ((endPoint.x - centerPoint.x) / lineVec.magnitude);

            // //Calculate intersections
            var pointInChina1 = new UnityEngine.Vector2(middleIntersectionPoint.x + offsetX, middleIntersectionPoint.y - offsetY);
            var pointInChina2 = new UnityEngine.Vector2(middleIntersectionPoint.x - offsetX, middleIntersectionPoint.y + offsetY);

            // LeftSide takes the second candidate; HeadSide and every other value, Invalid
            // included, take the first.
            UnityEngine.Vector2 lowerRotationEndPoint = position == IconoFloorArmPosition.LeftSide ? pointInChina2 : pointInChina1;

            UnityEngine.Vector2 lowerDir = lowerRotationEndPoint - centerPoint;
            // First-link angle in degrees, shifted by 270 plus InitialRotationOffset, then negated
            // and measured from the axis Origin. A link along +x with Origin 0 gives 0 + 270 + 37
            // = 307, then -307 / 360 ≈ -0.853, which wraps to ≈ 0.147.
            float lowerAngle = UnityEngine.Mathf.Atan2(lowerDir.y, lowerDir.x) * UnityEngine.Mathf.Rad2Deg + 270f +
                               InitialRotationOffset;

            float lowerAngleCorrected = -lowerAngle;
            lowerValue = (lowerAngleCorrected - lowerYRotationAxis.Origin) / 360f;
            lowerValue = ClampLoopedAxisPosition(lowerValue);

            // The second link runs from the target point to the elbow. Its negated angle is added
            // to lowerAngle before negation, unlike the lower value, which uses the negated
            // lowerAngle; the Origin is then taken off and the result wrapped.
            UnityEngine.Vector2 upperDir = lowerRotationEndPoint - endPoint;
            float upperAngle = -(UnityEngine.Mathf.Atan2(upperDir.y, upperDir.x) * UnityEngine.Mathf.Rad2Deg) +
                               lowerAngle;
            upperValue = (upperAngle - upperYRotationAxis.Origin) / 360f;
            upperValue = ClampLoopedAxisPosition(upperValue);
        }

        /// <summary>
        /// Sets the sensor rotation from the sum of both joints' local z Euler angles, negated and
        /// divided by 360: joints at 30 and 45 degrees give -75 / 360 ≈ -0.208. It is called from
        /// Update and after each re-solve in SetVirtualAxisTranslation.
        /// </summary>
        private void RotateSensor()
        {
            float rotation = lowerYRotationAxis.transform.localRotation.eulerAngles.z +
                             upperYRotationAxis.transform.localRotation.eulerAngles.z;

            sensorRotation.SetCurrentValue(-rotation / 360f);
        }

        //Gantry path equation
        private void SetRollSpeed(float rollXSpeed, float rollZSpeed)
        {
            // Splits the two roll inputs between arc rotation and arc tilt according to the upper
            // joint's yaw theta. With a parent, the yaw is taken relative to the parent's
            // rotation; the Euler y value lies in [0, 360).
            UnityEngine.Quaternion upperRot = upperYRotationAxis.transform.localRotation;
            if (transform.parent != null)
            {
                upperRot = UnityEngine.Quaternion.Inverse(transform.parent.rotation) *
                           upperYRotationAxis.transform.rotation;
            }


            float theta = upperRot.eulerAngles.y;

            float normalizedGantryTilt = theta / 90f; //picks up arm as its in beginning at 0, careful with that

            // arcOffset follows theta: at 0 degrees cos(0) = 1, asin gives about 1.571 and the
            // offset is about -1; at 90 degrees it is 0; at 180 degrees it is about +1. It scales
            // and flips the tilt share of each input.
            float arcOffset =
                -0.63661975f * UnityEngine.Mathf.Asin(UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI * normalizedGantryTilt / 2f));

            UnityEngine.Vector2 rollSpeed = new UnityEngine.Vector2(0f, 0f);

            // Direction of X input in (rotation, tilt) space, normalized so only rollXSpeed sets
            // its length. At theta = 0 it is (0, 1), so X input drives only arc tilt, while the Z
            // vector below is (1, 0) and drives only arc rotation.
            var rollXSens = new UnityEngine.Vector2(
                -UnityEngine.Mathf.Sin(theta * UnityEngine.Mathf.Deg2Rad),
                -UnityEngine.Mathf.Cos(theta * UnityEngine.Mathf.Deg2Rad) * arcOffset);

            rollXSens.Normalize();
            rollXSens *= rollXSpeed;

            // The whole X contribution, tilt part included, is dropped when its rotation part
            // would push arc rotation above 0.99 or below 0.01 of its range; Debug.Log records
            // which limit was hit.
            if (rollXSens.x > 0 && arcRotation.CurrentPosition > 0.99)
            {
                rollXSens = UnityEngine.Vector2.zero;
                UnityEngine.Debug.Log("+x");
            }
            else if (rollXSens.x < 0 && arcRotation.CurrentPosition < 0.01)
            {
                rollXSens = UnityEngine.Vector2.zero;
                UnityEngine.Debug.Log("-x");
            }

            rollSpeed += rollXSens;

            // Z input uses the perpendicular pattern of the X vector, scaled by rollZSpeed and
            // zeroed by the checks below.
            var rollZSens = new UnityEngine.Vector2(
                UnityEngine.Mathf.Cos(theta * UnityEngine.Mathf.Deg2Rad),
                -UnityEngine.Mathf.Sin(theta * UnityEngine.Mathf.Deg2Rad) * arcOffset);

            rollZSens.Normalize();
            rollZSens *= rollZSpeed;

            if (rollZSens.x > 0 && arcTilt.CurrentPosition > 0.99)
            {
                rollZSens = UnityEngine.Vector2.zero;
                UnityEngine.Debug.Log("+z");
            }
            else if (rollZSens.x < 0 && arcRotation.CurrentPosition < 0.01)
            {
                rollZSens = UnityEngine.Vector2.zero;
                UnityEngine.Debug.Log("-z");
            }

            rollSpeed += rollZSens;

            // The summed vector's x goes to arc rotation and its y to arc tilt: at theta = 0, with
            // both inputs 1 and no limit hit, (0, 1) + (1, 0) = (1, 1).
            arcRotation.SetRelativeTargetSpeedFactor(rollSpeed.x);
            arcTilt.SetRelativeTargetSpeedFactor(rollSpeed.y);
        }

        /// <summary>
        /// Forward step from virtual X/Z to joint values. It runs on each virtual axis
        /// UpdateTransform and in OnInitialize, and leaves the joints untouched while the elbow
        /// side is Invalid or the target point is out of reach.
        /// </summary>
        private void SetVirtualAxisTranslation()
        {
            if (LockVirtualAxis)
            {
                return;
            }

            if (!ValidateVirtualTranslationValue())
            {
                return;
            }

            // The current elbow side is kept, so the joints stay in their configuration while the
            // end point moves.
            CalculateVirtualAxisRotation(CalculateTranslationEndPoint(), _currentPosition, out float lowerAxisValue,
                out float upperAxisValue);
            lowerYRotationAxis.SetCurrentValue(lowerAxisValue);
            upperYRotationAxis.SetCurrentValue(upperAxisValue);

            RotateSensor();
        }

        /// <summary>
        /// Inverse step: reads the arc pivot's actual position, converts it to virtual X/Z values
        /// and decides whether the lower joint matches the LeftSide or HeadSide solution for that
        /// point. A point outside the 0..1 virtual square, or a lower joint more than 0.01 turn
        /// (3.6 degrees) from both solutions, sets Invalid and leaves the virtual axes unchanged.
        /// </summary>
        private void SetVirtualAxisValue()
        {
            UnityEngine.Vector3 pos = arcRotation.transform.position;
            if (transform.parent != null)
            {
                pos = transform.parent.InverseTransformPoint(arcRotation.transform.position);
            }

            var targetEndPoint = new UnityEngine.Vector2(pos.x, pos.z);
            // Inverse of CalculateTranslationEndPoint: the x difference is multiplied by
            // -UnitFactor and the z difference by +UnitFactor, so (-0.4, 1.0) with factor 0.5
            // gives X = 0.2 and Z = 0.5.
            float xPos = (targetEndPoint.x - RelativeLowerYRotPos.x) * -xTranslation.UnitFactor;
            float zPos = (targetEndPoint.y - RelativeLowerYRotPos.z) * zTranslation.UnitFactor;

            if (xPos >= 0 && xPos <= 1 && zPos >= 0 && zPos <= 1)
            {
                float leftSide, headSide;
                float unused1, unused2;
                // Only the lower values of both solutions are compared; the upper ones are
                // discarded.
                CalculateVirtualAxisRotation(targetEndPoint, IconoFloorArmPosition.LeftSide, out leftSide,
                    out unused1);
                CalculateVirtualAxisRotation(targetEndPoint, IconoFloorArmPosition.HeadSide, out headSide,
                    out unused2);

                // DeltaAngle gives the shortest signed difference (-180 to 180 degrees), so each
                // distance is 0 to 0.5 turn even across the 0/1 wrap. With the lower joint at
                // 0.115, LeftSide at 0.12 and HeadSide at 0.6: 1.8 degrees gives 0.005 and 174.6
                // degrees gives about 0.49, so LeftSide is chosen.
                float distanceToLeftSide =
                    ClampLoopedAxisPosition(
                        UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(lowerYRotationAxis.CurrentPosition * 360f, leftSide * 360f)) / 360f);
                float distanceToHeadSide =
                    ClampLoopedAxisPosition(
                        UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(lowerYRotationAxis.CurrentPosition * 360f, headSide * 360f)) / 360f);

                // Ties go to HeadSide, since only a strictly smaller LeftSide distance selects
                // LeftSide.
                if (UnityEngine.Mathf.Min(distanceToLeftSide, distanceToHeadSide) > 0.01f)
                {
                    _currentPosition = IconoFloorArmPosition.Invalid;
                }
                else if (distanceToLeftSide < distanceToHeadSide)
                {
                    _currentPosition = IconoFloorArmPosition.LeftSide;
                }
                else
                {
                    _currentPosition = IconoFloorArmPosition.HeadSide;
                }

                if (_currentPosition == IconoFloorArmPosition.Invalid)
                {
                    return;
                }

                // A virtual value is written only when it differs from the measured one by more
                // than the axis error margin.
                if (!xTranslation.IsAtPositionWithinErrorMargin(xPos))
                {
                    xTranslation.SetCurrentValue(xPos);
                }

                if (!zTranslation.IsAtPositionWithinErrorMargin(zPos))
                {
                    zTranslation.SetCurrentValue(zPos);
                }
            }
            else
            {
                _currentPosition = IconoFloorArmPosition.Invalid;
            }
        }

        /// <summary>
        /// Reachability check for the current virtual point: its distance from the lower pivot must
        /// lie strictly between |L1 - L2| + 0.1 and L1 + L2 - 0.1. With L1 = 1.5 and L2 = 0.5 that
        /// range is 1.1 to 1.9, which keeps the circle intersection away from the fully stretched
        /// and fully folded poses where h nears 0.
        /// </summary>
        private bool ValidateVirtualTranslationValue()
        {
            UnityEngine.Vector2 targetEndPoint = CalculateTranslationEndPoint();

            float L1 = LowerRotationRadius;
            float L2 = UpperRotationRadius;

            var centerPoint = new UnityEngine.Vector2(RelativeLowerYRotPos.x, RelativeLowerYRotPos.z);
            UnityEngine.Vector2 endPoint = targetEndPoint;
            UnityEngine.Vector2 lineVec = endPoint - centerPoint;
            float magnitude = lineVec.magnitude;

            float tolerance = 0.1f;
            float maxDist = L1 + L2 - tolerance;
            float minDist = UnityEngine.Mathf.Abs(L1 - L2) + tolerance;

            bool maxDistReached = magnitude >= maxDist;
            bool minDistReached = magnitude <= minDist;


            return !(maxDistReached || minDistReached);
        }

        /// <summary>
        /// Converts an angle in degrees to a 0..1 axis position: (|Range| - |Origin|) / |Range|
        /// places angle 0 and angle / Range adds the offset. Range 360, Origin -180, angle -45 give
        /// 0.5 - 0.125 = 0.375; Origin 90, angle 100 give 0.75 + 0.278 = 1.028, wrapped to 0.028.
        /// Only results above 1 are wrapped, by one turn; negative results are returned as they
        /// are.
        /// </summary>
        public float CalculateCurrentPositionForRotationAxisBasedOnAngle(RotationAxis _axis, float angle)
        {
            float currentPosition =
                (UnityEngine.Mathf.Abs(_axis.Range) - UnityEngine.Mathf.Abs(_axis.Origin)) / UnityEngine.Mathf.Abs(_axis.Range)
                                                                   + angle / _axis.Range;
            currentPosition = currentPosition > 1 ? currentPosition - 1 : currentPosition;
            return currentPosition;
        }

        /// <summary>
        /// Builds each position's clip tree by combining AxisClips with JoinClip in
        /// ParallelClipCollection and AppendClip in SequentialClipCollection.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            private readonly IconoFloorArm _arm;

            internal AutomaticSequenceGenerator([NotNull] IconoFloorArm arm)
            {
                _arm = arm;
            }

            /// <summary>
            /// Sends both Y joints to value 0 in one parallel collection.
            /// </summary>
            [NotNull]
            internal IClip CreateMoveOutSequence()
            {
                var myCollection = new ParallelClipCollection();

                myCollection.JoinClip(new AxisClip(_arm.lowerYRotationAxis, 0f));
                myCollection.JoinClip(new AxisClip(_arm.upperYRotationAxis, 0f));

                return myCollection;
            }

            [NotNull]
            internal IClip CreateRecenterSequence()
            {
                var myCollection = new ParallelClipCollection();

                myCollection.JoinClip(CreateRecenterPositionSequence());
                myCollection.JoinClip(CreateRecenterRotationSequence());

                return myCollection;
            }

            /// <summary>
            /// Recenters rotation, then translation, then swings both joints to the LeftSide
            /// targets from ComputeBounds, with the lower joint given preferred direction 1.
            /// </summary>
            [NotNull]
            internal IClip CreateSwitchLeftSideSequence()
            {
                UnityEngine.Vector2 targets = _arm.ComputeBounds(IconoFloorArmPosition.LeftSide);

                var parallelArms = new ParallelClipCollection();

                parallelArms.JoinClip(new AxisClip(_arm.lowerYRotationAxis, targets.x).SetPreferredDirection(1));

                // The closure reads positions whenever it is invoked, not when the clip is built.
                // While the upper joint is below 0.6, it returns the lower joint's estimated time
                // to reach 0 times 100; at 0.6 or above it returns 0.
                parallelArms.JoinClip(
                    new AxisClip(_arm.upperYRotationAxis, targets.y).SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        if (_arm.upperYRotationAxis.CurrentPosition >= 0.6f)
                        {
                            return timeUntilMoving;
                        }

                        timeUntilMoving =
                            _arm.lowerYRotationAxis.RequiredTimeToReachTargetPosition(0f, -1, 1f);
                        timeUntilMoving *= 100f;
                        return timeUntilMoving;
                    })
                );

                var sequence = new SequentialClipCollection();
                sequence.AppendClip(CreateRecenterRotationSequence());
                sequence.AppendClip(CreateRecenterPositionSequence());
                sequence.AppendClip(parallelArms);

                return sequence;
            }

            /// <summary>
            /// Both joints get target-less AxisClips. The upper joint's delay uses the head-side
            /// rule, keyed on the lower joint's position.
            /// </summary>
            [NotNull]
            internal IClip CreatePatientTransferSequence()
            {
                var parallelArms = new ParallelClipCollection();

                parallelArms.JoinClip(
                    new AxisClip(_arm.lowerYRotationAxis)
                );
                parallelArms.JoinClip(
                    new AxisClip(_arm.upperYRotationAxis).SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        if (_arm.lowerYRotationAxis.CurrentPosition >= 0.6f)
                        {
                            return timeUntilMoving;
                        }

                        timeUntilMoving =
                            _arm.lowerYRotationAxis.RequiredTimeToReachTargetPosition(0f, -1, 1f);
                        timeUntilMoving *= 100f;
                        return timeUntilMoving;
                    })
                );

                return parallelArms;
            }

            /// <summary>
            /// Same shape as the left-side switch, but with HeadSide targets and preferred
            /// direction -1 for the lower joint; here the delay condition checks the lower joint,
            /// not the upper.
            /// </summary>
            [NotNull]
            internal IClip CreateSwitchHeadSideSequence()
            {
                UnityEngine.Vector2 targets = _arm.ComputeBounds(IconoFloorArmPosition.HeadSide);

                var sequence = new SequentialClipCollection();
                sequence.AppendClip(CreateRecenterRotationSequence());
                sequence.AppendClip(CreateRecenterPositionSequence());

                var parallelArms = new ParallelClipCollection();

                parallelArms.JoinClip(new AxisClip(_arm.lowerYRotationAxis, targets.x).SetPreferredDirection(-1));
                parallelArms.JoinClip(
                    new AxisClip(_arm.upperYRotationAxis, targets.y).SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        if (_arm.lowerYRotationAxis.CurrentPosition >= 0.6f)
                        {
                            return timeUntilMoving;
                        }

                        timeUntilMoving =
                            _arm.lowerYRotationAxis.RequiredTimeToReachTargetPosition(0f, -1, 1f);
                        timeUntilMoving *= 100f;
                        return timeUntilMoving;
                    })
                );
                sequence.AppendClip(parallelArms);

                return sequence;
            }
            
            /// <summary>
            /// Same as CreateSwitchHeadSideSequence except for the delay multiplier, 800 instead of
            /// 100, so the upper joint waits eight times as long while the lower joint is below
            /// 0.6.
            /// </summary>
            [NotNull]
            internal IClip CreateSwitchBiplaneHeadSideSequence()
            {
                UnityEngine.Vector2 targets = _arm.ComputeBounds(IconoFloorArmPosition.HeadSide);

                var sequence = new SequentialClipCollection();
                sequence.AppendClip(CreateRecenterRotationSequence());
                sequence.AppendClip(CreateRecenterPositionSequence());

                var parallelArms = new ParallelClipCollection();

                parallelArms.JoinClip(new AxisClip(_arm.lowerYRotationAxis, targets.x).SetPreferredDirection(-1));
                parallelArms.JoinClip(
                    new AxisClip(_arm.upperYRotationAxis, targets.y).SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        if (_arm.lowerYRotationAxis.CurrentPosition >= 0.6f)
                        {
                            return timeUntilMoving;
                        }

                        timeUntilMoving =
                            _arm.lowerYRotationAxis.RequiredTimeToReachTargetPosition(0f, -1, 1f);
                        timeUntilMoving *= 800f;
                        return timeUntilMoving;
                    })
                );
                sequence.AppendClip(parallelArms);

                return sequence;
            }

            /// <summary>
            /// Target-less AxisClips for both virtual axes, joined in one parallel collection.
            /// </summary>
            [NotNull]
            internal IClip CreateRecenterPositionSequence()
            {
                var parallelCollection = new ParallelClipCollection();

                parallelCollection.JoinClip(new AxisClip(_arm.xTranslation));
                parallelCollection.JoinClip(new AxisClip(_arm.zTranslation));

                return parallelCollection;
            }

            /// <summary>
            /// Sensor translation moves first; arc tilt and arc rotation follow together after it.
            /// </summary>
            [NotNull]
            internal IClip CreateRecenterRotationSequence()
            {
                var sensorClip = new AxisClip(_arm.sensorTranslation);

                var parallelCollection = new ParallelClipCollection();
                parallelCollection.JoinClip(new AxisClip(_arm.arcTilt));
                parallelCollection.JoinClip(new AxisClip(_arm.arcRotation));

                var sequence = new SequentialClipCollection();
                sequence.AppendClip(sensorClip);
                sequence.AppendClip(parallelCollection);

                return sequence;
            }

            /// <summary>
            /// Single-axis preset: a fixed angle, here -45 degrees, is converted to an arc tilt
            /// position. CreateMoveToFluroscopyGuidanceSequence below does the same for arc
            /// rotation at -15 degrees.
            /// </summary>
            [NotNull]
            internal IClip CreateLao45degreeSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(new AxisClip(_arm.arcTilt,
                    _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.arcTilt, -45)));

                return clip;
            }

            [NotNull]
            internal IClip CreateLao100degreeSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -100)));

                return clip;
            }

            [NotNull]
            internal IClip CreateRao100degreeSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, 100)));

                return clip;
            }

            [NotNull]
            internal IClip CreatePlaneALao110DegreesSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -110)));
                return clip;
            }

            [NotNull]
            internal IClip CreateMoveToFluroscopyGuidanceSequence()
            {
                float xAngle = -15;
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.arcRotation,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.arcRotation, xAngle)));
                return clip;
            }


            /// <summary>
            /// Moves arc tilt to -110 degrees first, then sweeps it to +110 while SineArcRotation
            /// swings arc rotation in parallel. The Rao110-to-Lao110 builder below mirrors the
            /// angles and sets reversePeaks.
            /// </summary>
            [NotNull]
            internal IClip CreateSineSpinLao110ToRao110()
            {
                var sequence = new SequentialClipCollection();
                sequence.AppendClip(new AxisClip(_arm.ArcTilt,
                    _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -110)));
                var parallelClip = new ParallelClipCollection();
                parallelClip.JoinClip(new AxisClip(_arm.ArcTilt,
                    _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, 110)));
                parallelClip.JoinClip(SineArcRotation(false));
                sequence.AppendClip(parallelClip);
                return sequence;
            }

            [NotNull]
            internal IClip CreateSineSpinRao110ToLao110()
            {
                var sequence = new SequentialClipCollection();
                sequence.AppendClip(new AxisClip(_arm.ArcTilt,
                    _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, 110)));
                var parallelClip = new ParallelClipCollection();
                parallelClip.JoinClip(new AxisClip(_arm.ArcTilt,
                    _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -110)));
                parallelClip.JoinClip(SineArcRotation(true));
                sequence.AppendClip(parallelClip);
                return sequence;
            }

            /// <summary>
            /// Steps arc rotation through -10, 0, +10 and 0 degrees, every sign flipped when
            /// reversePeaks is set. Each step after the first waits until arc tilt passes a
            /// threshold of -55, 0 or +55 degrees, flipped the same way, so the rotation's peaks
            /// and zero crossings follow the parallel tilt sweep.
            /// </summary>
            private IClip SineArcRotation(bool reversePeaks)
            {
                //Start at midpoint
                var sequence = new SequentialClipCollection();
                sequence.AppendClip(
                    new AxisClip(_arm.ArcRotation,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcRotation,
                            reversePeaks ? 10f : -10f)));
                sequence.AppendClip(new AxisClip(_arm.ArcRotation,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcRotation, 0f))
                    .SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        float targetTilt =
                            _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt,
                                reversePeaks ? 55 : -55);
                        float currentPosition = _arm.ArcTilt.CurrentPosition;
                        // reversePeaks picks the comparison: with it, the wait ends once the tilt
                        // position is at or below the threshold, and without it, at or above.
                        // Otherwise the delay is the tilt's estimated time to reach the threshold,
                        // times 1000.
                        if (reversePeaks)
                        {
                            if (currentPosition <= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }
                        else
                        {
                            if (currentPosition >= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }

                        timeUntilMoving =
                            _arm.ArcTilt.RequiredTimeToReachTargetPosition(targetTilt, -1, 1f);
                        timeUntilMoving *= 1000f;
                        return timeUntilMoving;
                    })
                );
                sequence.AppendClip(new AxisClip(_arm.ArcRotation,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcRotation,
                            reversePeaks ? -10 : 10))
                    .SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        float targetTilt =
                            _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, 0f);
                        float currentPosition = _arm.ArcTilt.CurrentPosition;
                        if (reversePeaks)
                        {
                            if (currentPosition <= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }
                        else
                        {
                            if (currentPosition >= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }

                        timeUntilMoving =
                            _arm.ArcTilt.RequiredTimeToReachTargetPosition(targetTilt, -1, 1f);
                        timeUntilMoving *= 1000f;
                        return timeUntilMoving;
                    })
                );
                sequence.AppendClip(new AxisClip(_arm.ArcRotation,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcRotation, 0f))
                    .SetDynamicDelay(() =>
                    {
                        float timeUntilMoving = 0f;
                        float targetTilt =
                            _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt,
                                reversePeaks ? -55 : 55);
                        float currentPosition = _arm.ArcTilt.CurrentPosition;
                        if (reversePeaks)
                        {
                            if (currentPosition <= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }
                        else
                        {
                            if (currentPosition >= targetTilt)
                            {
                                return timeUntilMoving;
                            }
                        }

                        timeUntilMoving =
                            _arm.ArcTilt.RequiredTimeToReachTargetPosition(targetTilt, -1, 1f);
                        timeUntilMoving *= 1000f;
                        return timeUntilMoving;
                    })
                );

                return sequence;
            }

            /// <summary>
            /// Preset that moves only arc tilt, to -40 degrees.
            /// </summary>
            [NotNull]
            internal IClip CreateLao40degreeSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -40)));

                return clip;
            }

            [NotNull]
            internal IClip CreateRao110DegreesSequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, 110)));

                return clip;
            }

            /// <summary>
            /// Targets -100 degrees on arc tilt, the same target as CreateLao100degreeSequence.
            /// </summary>
            [NotNull]
            internal IClip CreateRao100ToLao100Sequence()
            {
                var clip = new ParallelClipCollection();
                clip.JoinClip(
                    new AxisClip(_arm.ArcTilt,
                        _arm.CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.ArcTilt, -100)));

                return clip;
            }
        }
    }
}
