/*
 * Turns a mouse or touch drag that starts on this object into a joystick position. Start converts
 * the world-space dead zone and drag range into pixel lengths once, using the touch camera. Each
 * Update either follows the tracked touch and passes it to UpdatePosition, or resets the joystick
 * to zero when there is no drag. UpdatePosition scales the offset from the drag's start point per
 * direction, removes the dead zone on each axis and divides by the pixel range.
 */
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>Moves the virtual joystick according to touch drags started on its game object.</summary>
    [RequireComponent(typeof(VirtualJoystick))]
    public sealed class VirtualJoystickTouchController : MonoBehaviour
    {
        /// <summary>Radius of the touch dead zone (in meters).</summary>
        [FormerlySerializedAs("deadZone")]
        [Tooltip("Radius of the touch dead zone (in meters).")]
        [SerializeField] private float _deadZone = 0.1f;

        /// <summary>Radius of the interactive touch zone (in meters).</summary>
        [FormerlySerializedAs("dragRange")]
        [Tooltip("Radius of the interactive touch zone (in meters).")]
        [SerializeField] private float _dragRange = 1.0f;

        /// <summary>Normal vector for the released position of the joystick.</summary>
        [FormerlySerializedAs("localNormal")]
        [Tooltip("Normal vector for the released position of the joystick.")]
        [SerializeField] private Vector3 _localNormal = Vector3.back;

        /// <summary>Camera used to detect touches on the joystick.</summary>
        [FormerlySerializedAs("touchCam")]
        [Required, SerializeField] private Camera _touchCamera;

        /// <summary>
        /// _isDragging and _lastTouch carry the tracked touch from frame to frame, and
        /// _startTouchPosition is the zero point of the current drag.
        /// </summary>
        private bool _isDragging;
        private VirtualJoystick _joystick;
        private TouchInformation _lastTouch;

        /// <summary>
        /// Pixel lengths from Start: the dead zone radius, and the span from the dead zone edge to
        /// the full range.
        /// </summary>
        private float _pixelDistance;
        private float _pixelRange;
        private Vector2 _startTouchPosition;
        private Transform _transform;

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            _joystick = GetComponent<VirtualJoystick>();
            _transform = transform;
        }

        /// <inheritdoc cref="MonoBehaviour.OnDisable"/>
        private void OnDisable()
            => _joystick.SetPosition(Vector2.zero);

        private void ResetPosition()
            => _joystick.SetPosition(Vector2.zero);

        /// <inheritdoc cref="MonoBehaviour.Start"/>
        private void Start()
        {
            // The cross product is perpendicular to the rotated normal, so it points along the
            // joystick face. Vector3.forward replaces Vector3.right when the normal is exactly
            // right, where the cross product would be zero.
            var localTangent = _transform.rotation * _localNormal;
            var localBinormal = localTangent == Vector3.right ? Vector3.forward : Vector3.right;
            var plane = Vector3.Cross(localTangent, localBinormal);

            var planeOrigin = _transform.position;
            Vector2 screenOrigin = _touchCamera.WorldToScreenPoint(planeOrigin);
            Vector2 screenRange = _touchCamera.WorldToScreenPoint(planeOrigin + plane * _dragRange);
            Vector2 screenDeadZone = _touchCamera.WorldToScreenPoint(planeOrigin + plane * _deadZone);

            // Example: origin at pixel 100, dead zone edge at 110 and range edge at 200 give
            // _pixelDistance 10 and _pixelRange 90. A 100 px drag then maps to (100 - 10) / 90 =
            // 1.
            _pixelDistance = (screenOrigin - screenDeadZone).magnitude;
            _pixelRange = (screenOrigin - screenRange).magnitude - _pixelDistance;
        }

        /// <inheritdoc cref="MonoBehaviour.Update"/>
        private void Update()
        {
            // Any frame without a tracked drag sets the joystick back to zero.
            if (UpdateTouch(out var newPosition))
                UpdatePosition(newPosition);
            else
                ResetPosition();
        }

        private bool UpdateTouch(out Vector2 currentTouchPosition)
        {
            currentTouchPosition = Vector2.zero;

            // No touch input at all
            if (!UnityEngine.Input.GetMouseButton(0))
                return _isDragging = false;

            // Ongoing tracking
            if (_isDragging)
            {
                // If the touch from the last frame can't be found again, the drag stops until a
                // new press lands on this object.
                if (!TouchUtil.FindTouch(_lastTouch, out _lastTouch, 20f))
                    return _isDragging = false;

                currentTouchPosition = _lastTouch.ScreenPosition;
                return true;
            }

            // Start tracking
            if (!TouchUtil.IsTouchingGameObject(gameObject, out _lastTouch, _touchCamera))
                return false;

            // The first contact point becomes the origin, so the first frame gives an offset of
            // zero.
            _startTouchPosition = _lastTouch.ScreenPosition;
            currentTouchPosition = _startTouchPosition;

            return _isDragging = true;
        }

        private void UpdatePosition(Vector2 currentTouchPosition)
        {
            var positionInPixels = currentTouchPosition - _startTouchPosition;

            // Multipliers are picked by sign, so each of the four directions can have its own
            // sensitivity. They run before the dead zone test, so they also change how far a drag
            // must go to leave the dead zone.
            if (positionInPixels.x > 0)
                positionInPixels.x *= _joystick.MultiplierPosX;

            if (positionInPixels.y > 0)
                positionInPixels.y *= _joystick.MultiplierPosY;

            if (positionInPixels.x < 0)
                positionInPixels.x *= _joystick.MultiplierNegX;

            if (positionInPixels.y < 0)
                positionInPixels.y *= _joystick.MultiplierNegY;

            // Example with _pixelDistance 10: x = 25 becomes 15, -25 becomes -15 and 8 becomes 0.
            // Output therefore starts at zero at the dead zone edge rather than jumping.
            if (Mathf.Abs(positionInPixels.x) < _pixelDistance)
                positionInPixels.x = 0;
            else
                positionInPixels.x -= Mathf.Sign(positionInPixels.x) * _pixelDistance;

            if (Mathf.Abs(positionInPixels.y) < _pixelDistance)
                positionInPixels.y = 0;
            else
                positionInPixels.y -= Mathf.Sign(positionInPixels.y) * _pixelDistance;

            // Dividing by _pixelRange makes the full drag range equal 1. Nothing clamps the value
            // here, so dragging further passes larger values to SetPosition.
            _joystick.SetPosition(positionInPixels / _pixelRange);
        }
    }
}
