/*
 * Turns the joystick position into a local rotation of the root transform. The position is scaled
 * and offset per axis, and the resulting x and y values are written into chosen Euler components.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// A virtual joystick visualizer that rotates the target 3D model relative to the current joystick position.
    /// </summary>
    [RequireComponent(typeof(VirtualJoystick))]
    public sealed class VirtualJoystickRotationVisualizer : VirtualJoystickVisualizer
    {
        [SerializeField]
        [Tooltip("Horizontal rotation axis.")]
        private VirtualJoystickAxis _horizontalAxis;

        [SerializeField]
        [Tooltip("Vertical rotation axis.")]
        private VirtualJoystickAxis _verticalAxis = VirtualJoystickAxis.Y;

        [SerializeField]
        [Tooltip("Rotation scale to be applied to joystick rotation (in degrees).")]
        private Vector2 _scale = Vector2.one * -15f;

        [SerializeField]
        [Tooltip("Rotation offset to be applied to the rotation computed from joystick position and rotation scale.")]
        private Vector2 _offset = Vector2.zero;

        /// <summary>
        /// Kept between calls so both SetRotation calls build one Euler vector; a component that
        /// neither axis writes stays at zero.
        /// </summary>
        private Vector3 _eulerAngles = Vector3.zero;

        #region VirtualJoystickVisualizer
        protected override void ApplyTransformation(VirtualJoystick joystick, Transform root)
        {
            // With the default scale of -15 and no offset, position (0.5, -1) gives (-7.5, 15)
            // degrees.
            Vector2 tempOffsetPosition = Vector2.Scale(joystick.Position, _scale) + _offset;
            SetRotation(root, _horizontalAxis, tempOffsetPosition.x);
            SetRotation(root, _verticalAxis, tempOffsetPosition.y);
        }

        protected override void OnAwake()
        {
        }
        #endregion

        private void SetRotation([NotNull] Transform root, VirtualJoystickAxis axis, Single value)
        {
            // The enum value cast to int indexes the Vector3, so it must be 0, 1 or 2. If both
            // axes are the same, the vertical value overwrites the horizontal one.
            _eulerAngles[(Int32)axis] = value;
            root.localRotation = Quaternion.Euler(_eulerAngles);
        }
    }
}
