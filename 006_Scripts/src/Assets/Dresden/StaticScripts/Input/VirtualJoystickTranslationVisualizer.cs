/*
 * Moves this object in local space to mirror the joystick. Every frame the joystick position is
 * scaled per axis and added to the original local position along two chosen local axes.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <inheritdoc cref="VirtualJoystickVisualizer"/>
    [RequireComponent(typeof(VirtualJoystick))]
    public sealed class VirtualJoystickTranslationVisualizer : VirtualJoystickVisualizer
    {
        /// <summary>Local horizontal translation axis.</summary>
        [Tooltip("Local horizontal translation axis.")]
        [SerializeField] private VirtualJoystickAxis _horizontalAxis;

        /// <summary>Local vertical translation axis.</summary>
        [Tooltip("Local vertical translation axis.")]
        [SerializeField] private VirtualJoystickAxis _verticalAxis = VirtualJoystickAxis.Y;

        /// <summary>
        /// Per-axis factor from joystick units to local units. With the default, a joystick value
        /// of 1 moves the object 0.0025 along that axis.
        /// </summary>
        [SerializeField] private Vector2 _scale = Vector2.one * 0.0025f;

        private Vector3 _currentPosition = Vector3.zero;
        private Vector3 _originPosition;

        /// <summary>Can be overridden to initialize visualizer during the Unity Awake message.</summary>
        protected override void OnAwake()
        {
            // The origin is captured once, so each offset is measured from the starting local
            // position instead of being added up frame after frame.
            _originPosition = transform.localPosition;
            _currentPosition = _originPosition;
        }

        /// <inheritdoc cref="VirtualJoystickVisualizer.ApplyTransformation"/>
        protected override void ApplyTransformation(VirtualJoystick joystick, Transform root)
        {
            var target = Vector2.Scale(joystick.Position, _scale);

            SetTranslation(root, _horizontalAxis, target.x);
            SetTranslation(root, _verticalAxis, target.y);
        }

        private void SetTranslation([NotNull] Transform root, VirtualJoystickAxis axis, float delta)
        {
            // The enum value serves as the Vector3 component index. Only that component is
            // rewritten. If both fields name the same axis, the vertical value overwrites the
            // horizontal one.
            var index = (int) axis;

            _currentPosition[index] = _originPosition[index] + delta;
            root.localPosition = _currentPosition;
        }
    }
}
