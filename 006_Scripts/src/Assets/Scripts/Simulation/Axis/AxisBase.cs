/*
 * Drives one axis whose position is a relative value from 0 to 1, wrapping around for looping
 * axes, through speed and position commands. Commands only choose a mode and its targets. Each
 * Update, the mode's controller ramps CurrentSpeed with the configured acceleration and
 * deceleration. If a collision is predicted or the axis is locked, the axis stops; otherwise the
 * position advances by speed times frame time. LateUpdate then checks the new position against
 * colliders and the validation function, and on failure it rolls back to the last recorded valid
 * position and blocks that direction. Subclasses supply the speed unit factor and apply each
 * position change to the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Configuration;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Base class for a controllable axis with a configurable motion profile.
    /// </summary>
    public abstract class AxisBase<TConfiguration, TAxis> : Controllable, IAxis, IAxisTargetStateProvider
        where TConfiguration : AxisConfigurationBase<TAxis>, new()
        where TAxis : IVirtualAxis
    {
        #region Constant Fields

        /// <summary>
        /// Tolerance in relative units for treating the axis as being at a position; on a rotation
        /// axis with Range 360 it equals 0.72 degrees.
        /// </summary>
        private const float PositionErrorMargin = 0.002f;

        #endregion
        #region Fields

        /// <summary>
        /// History of positions recorded in LateUpdate after each valid frame, newest last and
        /// capped at 149 entries; LateUpdate pops from it to roll back, and ReachTargetPoint reads
        /// the second-newest entry to detect overshooting.
        /// </summary>
        private readonly List<float> _lastPositions = new();

        /// <summary>
        /// Colliders checked for collisions, resolved once in Awake from GetColliders, or from
        /// tagged outside objects when that yields none.
        /// </summary>
        private BoxCollider[] _colliders;
        /// <summary>
        /// Null when no CollisionManager exists in the scene; without one, IsColliding and
        /// WouldCollide always return false.
        /// </summary>
        private ICollisionManager _collisionManager;
        /// <summary>
        /// Cached in Awake; decides whether collisions are ignored beneath _excludeFromCollision or
        /// beneath this axis's own transform.
        /// </summary>
        private bool _hasExclusion;

        /// <summary>
        /// Selects which controller ControlSpeed runs each frame: braking, reaching _targetSpeed,
        /// or reaching _targetPosition.
        /// </summary>
        private TransformationMode _transformationMode;
        /// <summary>
        /// Only used by looping axes: 0 takes the shorter way round, a positive value moves forward
        /// across the seam and a negative value moves backward.
        /// </summary>
        private int _preferredDirection;
        /// <summary>
        /// Relative units per second; signed in TargetSpeed mode, and used as a magnitude limit in
        /// TargetPosition mode.
        /// </summary>
        private float _targetSpeed;
        /// <summary>
        /// Relative target; for looping axes ReachTargetPoint may move it one unit outside 0 to 1
        /// so that the remaining distance follows the chosen direction.
        /// </summary>
        private float _targetPosition;

        /// <summary>
        /// Extra check consulted after each step and in LateUpdate; the default accepts every
        /// position, and SetValidationFunction rejects null, so the field is never null.
        /// </summary>
        [NotNull]
        private Func<bool> _validationFunction = () => true;

        #endregion

        #region Serialized Fields

        /// <summary>
        /// Configuration of the axis.
        /// </summary>
        [Required]
        [SerializeField]
        [Tooltip("Configuration of the axis.")]
        private TConfiguration _configuration = new TConfiguration();

        /// <summary>
        /// A transform that should be excluded from collision detection.
        /// </summary>
        [SerializeField]
        [Tooltip("A transform that should be excluded from collision detection.")]
        private Transform _excludeFromCollision;

        #endregion
        /// <summary>
        /// Mirror of CurrentValue that RotationAxis and TranslationAxis write in OnUpdateTransform;
        /// this class never reads it.
        /// </summary>
        [SerializeField] public float axisValue;
        #region Properties

        /// <summary>
        /// Current relative position.
        /// </summary>
        public float CurrentPosition { get; private set; }

        /// <summary>
        /// Maximum relative speed.
        /// </summary>
        public float MaximalSpeed => Configuration.MaximalSpeed;

        /// <summary>
        /// Home position of this axis.
        /// </summary>
        public float HomePosition => Configuration.HomePosition;

        /// <summary>
        /// Marks whether this axis is at its target position.
        /// </summary>
        public AxisTargetState TargetState { get; private set; }

        /// <summary>
        /// Marks whether movements in negative direction are blocked.
        /// </summary>
        internal bool BlockedBackwardMovement { get; private set; }

        /// <summary>
        /// Marks whether movements in positive direction are blocked.
        /// </summary>
        internal bool BlockedForwardMovement { get; private set; }

        /// <summary>
        /// Configuration of this axis.
        /// </summary>
        [NotNull]
        internal TConfiguration Configuration => _configuration;

        /// <summary>
        /// Current relative motion speed.
        /// </summary>
        internal float CurrentSpeed { get; private set; }

        /// <summary>
        /// Key for this axis.
        /// </summary>
        [NotNull]
        internal string Key => _configuration.Key;

        /// <summary>
        /// Marks whether the current speed is 0.
        /// </summary>
        internal bool Stopped => _transformationMode == TransformationMode.Idle &&
                                 Mathf.Approximately(CurrentSpeed, 0f);

        /// <summary>
        /// Relative position of the axis.
        /// </summary>
        protected float CurrentValue
        {
            get => CurrentPosition;
            private set
            {
                // Every write is wrapped or clamped first, so it lands in range; on a looping
                // axis, for example, 1.25 becomes 0.25.
                float clampedPosition = ClampValue(value);
                // Skipping near-equal writes avoids calling OnUpdateTransform, and so raising
                // VirtualAxis events, when nothing moved.
                if (!Mathf.Approximately(CurrentPosition, clampedPosition))
                {
                    SetCurrentPosition(clampedPosition);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Whether the given value is within the error margin.
        /// </summary>
        /// <param name="position">Target position</param>
        public bool IsAtPositionWithinErrorMargin(float position) =>
            GetMinDistanceTo(position) <= PositionErrorMargin;

        /// <summary>
        /// Sets the target speed relative to maximum speed.
        /// </summary>
        /// <param name="factor">Relative target speed between -1 and 1</param>
        public void SetRelativeTargetSpeedFactor(float factor)
        {
            // Out-of-range input is clamped, so a factor of 2 runs at full speed; for example,
            // MaximalSpeed 90 with Range 180 and factor -0.5 gives -0.25 relative units per
            // second.
            factor = Mathf.Clamp(factor, -1, 1);
            _targetSpeed = _configuration.MaximalSpeed * GetUnitFactor() * factor;
            // A zero factor switches to Idle, which brakes with Deceleration instead of steering
            // toward a zero target speed.
            SetMode(Mathf.Approximately(factor, 0) ? TransformationMode.Idle : TransformationMode.TargetSpeed);
        }

        /// <summary>
        /// Sets the relative target position.
        /// </summary>
        /// <param name="position">Relative target position</param>
        /// <param name="speedFactor">Relative speed</param>
        /// <param name="preferredDirection">Optionally sets direction in which the axis should move</param>
        public void SetRelativeTargetPosition(float position, float speedFactor = 1f, int preferredDirection = 0)
        {
            position = ClampValue(position);
            float speed = _configuration.MaximalSpeed * GetUnitFactor() * speedFactor;
            // Repeating an identical active command returns before any state changes, so an
            // approach already under way is not restarted.
            if (_transformationMode == TransformationMode.TargetPosition &&
                Mathf.Approximately(_targetPosition, position) && Mathf.Approximately(_targetSpeed, speed) &&
                _preferredDirection == preferredDirection)
            {
                return;
            }

            _targetPosition = position;
            _preferredDirection = preferredDirection;
            // When the axis is already within PositionErrorMargin, Idle is chosen and _targetSpeed
            // keeps its previous value.
            if (IsAtPositionWithinErrorMargin(_targetPosition))
            {
                SetMode(TransformationMode.Idle);
            }
            else
            {
                _targetSpeed = speed;
                SetMode(TransformationMode.TargetPosition);
            }
        }

        public override string ToString() => $"{Key} ({GetType().Name}) [{gameObject.name}]";

        /// <summary>
        /// Whether a joystick movement with the given factor is allowed in its direction.
        /// </summary>
        /// <param name="factor">Relative joystick input</param>
        public bool IsJoystickMovementAllowed(float factor)
        {
            // Zero input is always allowed, so releasing the joystick is never blocked; nonzero
            // input is allowed only when its direction is not flagged as blocked.
            return (factor > 0f && !BlockedForwardMovement)
                   || (factor < 0f && !BlockedBackwardMovement)
                   || Mathf.Approximately(factor, 0f);
        }

        /// <summary>
        /// Blocks the current direction of movement and stops the axis.
        /// </summary>
        public void CheckDirectionalMovementAndStop()
        {
            // Blocks the direction of motion; a zero speed blocks nothing but still stops the
            // axis.
            if (CurrentSpeed > 0f)
            {
                BlockedForwardMovement = true;
            }
            else if (CurrentSpeed < 0f)
            {
                BlockedBackwardMovement = true;
            }

            ForceStop();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// A replaced function takes effect at the next UpdatePosition step and LateUpdate check.
        /// </summary>
        internal void SetValidationFunction([NotNull] Func<bool> function) =>
            _validationFunction = function ?? throw new ArgumentNullException(nameof(function));

        internal void ForceStop()
        {
            // Speed is zeroed here rather than braked, and Idle keeps the controllers from
            // speeding up again next frame.
            CurrentSpeed = 0f;
            SetMode(TransformationMode.Idle);
        }

        /// <summary>
        /// Returns the distance in relative units; looping axes measure the shorter way around the
        /// seam.
        /// </summary>
        internal float GetMinDistanceTo(float position)
        {
            position = ClampValue(position);
            float distance = Mathf.Abs(position - CurrentValue);
            if (_configuration.Loop)
            {
                // Removes any whole turns left in the difference before it is folded.
                for (; distance >= 1.0f; distance--)
                {
                }

                // Example: current 0.9 and target 0.1 give 0.8, which folds to 0.2 across the
                // seam.
                if (distance > 0.5f)
                {
                    distance = 1.0f - distance;
                }
            }

            return distance;
        }

        /// <summary>
        /// Estimates seconds at constant speed: distance divided by MaximalSpeed times unit factor
        /// times speedFactor, without acceleration or braking time. On a looping axis, for example,
        /// current 0.2 and target 0.8 with no preferred direction give target -0.2 and distance
        /// 0.4, which takes 4 seconds at 0.1 relative units per second.
        /// </summary>
        internal float RequiredTimeToReachTargetPosition(float position, int preferredDirection = 0,
            float speedFactor = 1f)
        {
            if (_configuration.Loop)
            {
                position = NormalizeTargetPosition(position, preferredDirection);
            }

            return Mathf.Abs(CurrentPosition - position) /
                   (MaximalSpeed * GetUnitFactor() * speedFactor);
        }

        internal void SetCurrentValue(float position)
        {
            // Teleports the axis; the mode goes Idle, so any remaining speed is braked by
            // Decelerate rather than zeroed.
            CurrentValue = ClampValue(position);
            SetMode(TransformationMode.Idle);
            // Restarting the history keeps LateUpdate from rolling back to positions before the
            // jump, and keeps ReachTargetPoint from reading them as the previous frame.
            _lastPositions.Clear();
            _lastPositions.Add(CurrentValue);
        }

        /// <summary>
        /// Input factors reach the axis as relative speed commands.
        /// </summary>
        internal override void SetInput(float factor) => SetRelativeTargetSpeedFactor(factor);

        /// <summary>
        /// Copies the setup into the configuration; the position resets only through
        /// TrackConfiguration when the configuration raises Changed.
        /// </summary>
        internal void SetupFrom([NotNull] TAxis source) => _configuration.SetupFrom(source);

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the conversion factor from physical to relative speed.
        /// </summary>
        protected abstract float GetUnitFactor();

        /// <summary>
        /// Applies the current axis position to the corresponding transform.
        /// </summary>
        protected abstract void OnUpdateTransform();

        #endregion
        /// <summary>
        /// Default source of collision shapes is every BoxCollider under this GameObject;
        /// VirtualAxis can substitute another root.
        /// </summary>
        [NotNull]
        protected virtual BoxCollider[] GetColliders() => GetComponentsInChildren<BoxCollider>();

        #region Unity Methods

        private void Awake()
        {
            ResetPosition();
            // From here on, every configuration change resets the position and the target state
            // through TrackConfiguration.
            _configuration.Changed += TrackConfiguration;
            CurrentSpeed = 0f;
            _colliders = GetColliders();
            // An empty array falls back to colliders found through tagged objects outside this
            // hierarchy.
            if (_colliders is not null && _colliders.Length == 0)
            {
                _colliders = GetCollidersFromOutsideChildren();
            }

            _collisionManager = FindObjectOfType<CollisionManager>();
            if (_collisionManager == null)
            {
                Debug.LogWarning("No CollisionManager found. All Collision will be ignored!");
            }

            _hasExclusion = _excludeFromCollision != null;
        }

        private void UpdateTargetPositionState()
        {
            TargetState = GetTargetPositionState();
        }

        private float ClampValue(float value)
        {
            // Non-looping axes clamp to 0..1; looping axes wrap into [0,1), so exactly 1 becomes 0
            // and -0.25 becomes 0.75.
            if (!_configuration.Loop)
            {
                return Mathf.Clamp01(value);
            }

            // The C# remainder keeps the sign of the dividend, so negative inputs need the +1
            // correction below.
            value %= 1;
            if (value < 0)
            {
                value += 1;
            }

            return value;
        }

        private void ControlSpeed()
        {
            // Exactly one controller adjusts CurrentSpeed per frame; UpdatePosition moves the
            // position afterward.
            switch (_transformationMode)
            {
                case TransformationMode.Idle:
                    Decelerate();
                    break;
                case TransformationMode.TargetSpeed:
                    ReachTargetSpeed();
                    break;
                case TransformationMode.TargetPosition:
                    ReachTargetPoint();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Decelerate()
        {
            if (Mathf.Approximately(CurrentSpeed, 0f))
            {
                return;
            }

            // Brakes toward zero: the step points against the motion, and a step that crosses zero
            // ends at exactly 0. For example, speed 0.1 with a braking step of 0.15 would give
            // -0.05, so the sign flip sets the speed to 0.
            float lastSign = Mathf.Sign(-CurrentSpeed);
            float deceleration = _configuration.Deceleration;
            deceleration *= lastSign;
            CurrentSpeed += deceleration * GetUnitFactor() * Time.deltaTime;
            float currentSign = Mathf.Sign(-CurrentSpeed);
            if (lastSign * currentSign < 0)
            {
                CurrentSpeed = 0f;
            }
        }

        private float GetDragDistance()
        {
            // Braking distance s²/(2a) from speed s and deceleration a in relative units; for
            // example, speed 0.5 and a = 1 give a time of 0.5 s and a distance of 0.125.
            float speed = Mathf.Abs(CurrentSpeed);
            float deceleration = -_configuration.Deceleration * GetUnitFactor();
            float elaspedTime = speed / -deceleration;
            float quadElaspedTime = elaspedTime * elaspedTime;
            return 0.5f * deceleration * quadElaspedTime + speed * elaspedTime;
        }

        private AxisTargetState GetTargetPositionState()
        {
            // Without a configured target the state is NoTarget, which AxisCategory's aggregation
            // treats as neutral.
            return Configuration.Target == null ? AxisTargetState.NoTarget : GetTargetPositionState(Configuration.Target);
        }

        private AxisTargetState GetTargetPositionState([NotNull] AxisTarget target)
        {
            return IsTargetPositionReached(target) ? AxisTargetState.Reached : AxisTargetState.NotReached;
        }

        private bool IsColliding()
        {
            if (_collisionManager == null)
            {
                return false;
            }

            // Hits on colliders beneath the excluded transform, or beneath this axis when none is
            // set, are ignored; any other hit on any of this axis's colliders counts.
            var excludedObject = _hasExclusion ? _excludeFromCollision : transform;
            foreach (var boxCollider in _colliders)
            {
                if (_collisionManager.IsColliding(boxCollider, excludedObject))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A position is valid only when no collider overlaps and the validation function agrees.
        /// </summary>
        private bool IsPositionValid() => !IsColliding() && Validate();

        private bool IsTargetPositionReached([NotNull] AxisTarget target)
        {
            // The bounds are strict: with Position 0.5 and Margin 0.05, both 0.45 and 0.55 count
            // as not reached.
            var isTargetPositionReached = CurrentValue < target.Position + target.Margin 
                                          && CurrentValue > target.Position - target.Margin;
            return isTargetPositionReached;
        }

        /// <summary>
        /// A locked axis is force-stopped every Update, and its TargetState is not refreshed in
        /// FixedUpdate.
        /// </summary>
        private bool Locked() => Configuration.LockState == LockState.Locked;

        /// <summary>
        /// Side-effect-free copy of the seam handling in ReachTargetPoint, used for time estimates;
        /// for example, current 0.9, target 0.1 and direction 0 give 1.1.
        /// </summary>
        private float NormalizeTargetPosition(float position, int preferredDirection)
        {
            if (preferredDirection == 0 && Mathf.Abs(position - CurrentPosition) > 0.5f)
            {
                return position + Mathf.Sign(CurrentPosition - position);
            }

            if (preferredDirection > 0 && position < CurrentPosition)
            {
                return position + 1;
            }

            if (preferredDirection < 0 && position > CurrentPosition)
            {
                return position - 1;
            }

            return position;
        }

        private void LateUpdate()
        {
            // Range-end blocking is refreshed only while moving: a non-looping axis at 1 blocks
            // forward input and at 0 blocks backward input, and otherwise the flags keep their
            // last values.
            if (!Mathf.Approximately(CurrentSpeed, 0f))
            {
                BlockedForwardMovement = !_configuration.Loop && CurrentValue >= 1f;
                BlockedBackwardMovement = !_configuration.Loop && CurrentValue <= float.Epsilon;
            }

            // An invalid position blocks the direction that caused it, stops the axis and restores
            // the newest recorded valid position, then removes that entry so that repeated
            // failures step further back.
            if (!IsPositionValid())
            {
                if (CurrentSpeed > 0)
                {
                    BlockedForwardMovement = true;
                }
                else if (CurrentSpeed < 0)
                {
                    BlockedBackwardMovement = true;
                }

                CurrentSpeed = 0;
                int i = _lastPositions.Count - 1;
                // With a single entry nothing is restored, so the first recorded position stays as
                // the fallback.
                if (i > 0)
                {
                    CurrentValue = _lastPositions[i];
                    _lastPositions.RemoveAt(i);
                }

                SetMode(TransformationMode.Idle);
            }
            else
            {
                // Trims from the front to keep the newest 149 positions; for example, with 151
                // entries, indices 1 and 0 are removed.
                _lastPositions.Add(CurrentValue);
                for (int i = _lastPositions.Count - 150; i >= 0; i--)
                {
                    _lastPositions.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Reapplies the start position whenever values change in the inspector.
        /// </summary>
        private void OnValidate() => ResetPosition();

        private void ResetPosition()
        {
            // Writes the start position directly, without clamping or wrapping, and discards the
            // rollback history.
            _lastPositions.Clear();
            SetCurrentPosition(_configuration.StartPosition);
        }

        private void Start()
        {
            ResetPosition();
            // Seeds the history so that the first rollback and overshoot check have a position to
            // read.
            _lastPositions.Add(CurrentValue);
        }

        private void Update()
        {
            // The speed for this frame is computed first, and a predicted collision or a lock
            // discards it instead of moving the axis.
            ControlSpeed();
            if (WouldCollide() || Locked())
            {
                ForceStop();
            }
            else
            {
                UpdatePosition();
            }
        }

        private void FixedUpdate()
        {
            if(!Locked())
            {
                UpdateTargetPositionState();
            }
        }

        private void ReachTargetPoint()
        {
            // On looping axes the target shifts by one unit whenever needed so that the remaining
            // path follows _preferredDirection across the seam. For example, current 0.9 and
            // target 0.1 with no preference give a distance of 0.8, which exceeds 0.5, so the
            // target becomes 1.1 and the axis moves 0.2 forward; after wrapping to 0.05, the same
            // rule brings the target back to 0.1.
            if (_configuration.Loop)
            {
                if (_preferredDirection == 0 && Mathf.Abs(_targetPosition - CurrentValue) > 0.5f)
                {
                    _targetPosition += Mathf.Sign(CurrentValue - _targetPosition);
                }
                else if (_preferredDirection > 0 && _targetPosition < CurrentValue)
                {
                    _targetPosition++;
                }
                else if (_preferredDirection < 0 && _targetPosition > CurrentPosition)
                {
                    _targetPosition--;
                }
            }

            float targetSign = Mathf.Sign(_targetPosition - CurrentValue);
            float currentSign = targetSign;
            // The second-newest history entry is the position one frame earlier; if it lay on the
            // other side of the target, the axis has passed it. A trail more than 0.5 away is
            // treated as a seam jump and ignored.
            if (_lastPositions.Count >= 2)
            {
                float trail = _lastPositions[_lastPositions.Count - 2];
                if (Mathf.Abs(CurrentPosition - trail) < 0.5f)
                {
                    currentSign = Mathf.Sign(_targetPosition - trail);
                }
            }

            // Passing the target, or arriving within the margin, snaps the axis exactly onto the
            // target and stops it.
            if (!Mathf.Approximately(currentSign, targetSign) || IsAtPositionWithinErrorMargin(_targetPosition))
            {
                CurrentValue = _targetPosition;
                ForceStop();
            }
            else if (Mathf.Abs(_targetPosition - CurrentValue) > GetDragDistance())
            {
                // While the axis is farther away than the braking distance, it accelerates toward
                // the target, capped at the magnitude of _targetSpeed; closer in, it brakes.
                float acceleration = currentSign * _configuration.Acceleration;
                CurrentSpeed += acceleration * GetUnitFactor() * Time.deltaTime;
                if (Mathf.Abs(CurrentSpeed) > _targetSpeed)
                {
                    CurrentSpeed = _targetSpeed * Mathf.Sign(CurrentSpeed);
                }
            }
            else
            {
                Decelerate();
            }
        }

        private void ReachTargetSpeed()
        {
            if (Mathf.Approximately(CurrentSpeed, _targetSpeed))
            {
                return;
            }

            // Approaches _targetSpeed from either side, using Deceleration only when the target
            // speed is zero and Acceleration otherwise, and snaps to the target once a step
            // crosses it. For example, target 0.3, speed 0.25 and a step of 0.1 give 0.35, which
            // crosses the target, so the speed becomes 0.3.
            float lastSign = Mathf.Sign(_targetSpeed - CurrentSpeed);
            float acceleration = Mathf.Approximately(_targetSpeed, 0f)
                ? _configuration.Deceleration
                : _configuration.Acceleration;
            acceleration *= lastSign;
            CurrentSpeed += acceleration * GetUnitFactor() * Time.deltaTime;
            float currentSign = Mathf.Sign(_targetSpeed - CurrentSpeed);
            if (!Mathf.Approximately(lastSign, currentSign))
            {
                CurrentSpeed = _targetSpeed;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both CurrentValue writes and ResetPosition route through here, so the subclass applies
        /// the position to the scene.
        /// </summary>
        private void SetCurrentPosition(float position)
        {
            CurrentPosition = position;
            OnUpdateTransform();
        }
        
        private void SetMode(TransformationMode transformationMode) =>
            _transformationMode = transformationMode;

        /// <summary>
        /// Runs on the configuration's Changed event, subscribed in Awake.
        /// </summary>
        private void TrackConfiguration()
        {
            ResetPosition();
            UpdateTargetPositionState();
        }

        private void UpdatePosition()
        {
            // A step that the validation function rejects is undone at once; collisions are
            // handled separately in WouldCollide and LateUpdate.
            float delta = CurrentSpeed * Time.deltaTime;
            if (Mathf.Approximately(delta, 0f))
            {
                return;
            }

            CurrentValue += delta;

            if (!Validate())
            {
                CurrentValue -= delta;
            }
        }

        private bool Validate() => _validationFunction.Invoke();

        private bool WouldCollide()
        {
            // CurrentPosition is advanced by two frames of travel while IsColliding runs, then
            // restored; a stopped axis, or a scene without a CollisionManager, never triggers a
            // stop here.
            if (_collisionManager == null || Mathf.Approximately(CurrentSpeed, 0f))
            {
                return false;
            }

            float originalPosition = CurrentPosition;
            CurrentPosition += CurrentSpeed * 2 * Time.deltaTime;
            bool result = IsColliding();
            CurrentPosition = originalPosition;
            return result;
        }

        private BoxCollider [] GetCollidersFromOutsideChildren()
        {
            // Tagged objects are used only when the axis hierarchy has no box colliders of its
            // own.
            var collidersOutsideChild = GameObject.FindGameObjectsWithTag("CollidersOutsideChild");
            if (collidersOutsideChild.Length == 0)
            {
                return Array.Empty<BoxCollider>();
            }
            
            var collidersList = new List<BoxCollider>();
            // With several tagged objects, colliders are taken from beneath the excluded transform
            // instead, and none are taken if no exclusion is set.
            if (collidersOutsideChild.Length > 1 && _excludeFromCollision != null)
            {
                var parentsCollider = _excludeFromCollision.GetComponentsInChildren<BoxCollider>();
                collidersList.AddRange(parentsCollider.Select(_collidersChild => _collidersChild));
            }

            // With exactly one tagged object, every box collider beneath it is used.
            if (collidersOutsideChild.Length == 1)
            {
                foreach (var colliderOutsideChild in collidersOutsideChild)
                {
                    var childrenCollider = colliderOutsideChild.GetComponentsInChildren<BoxCollider>();
                    collidersList.AddRange(childrenCollider.Select(_collidersChild => _collidersChild));
                }
            }

            return collidersList.ToArray();

        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Values of _transformationMode; Idle is the default, so a fresh axis only brakes until it
        /// receives a command.
        /// </summary>
        private enum TransformationMode
        {
            Idle = 0,
            TargetSpeed = 1,
            TargetPosition = 2,
        }

        #endregion
    }
}
