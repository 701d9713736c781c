/*
 * Copies the sibling VirtualJoystick's position to controllable axes every frame: x goes to each
 * horizontal axis and y to each vertical axis.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// A virtual joystick-based controller for controlling arbitrary axes directly.
    /// </summary>
    [RequireComponent(typeof(VirtualJoystick))]
    public sealed class VirtualJoystickDirectController : MonoBehaviour
    {
        [FormerlySerializedAs("xAxes")]
        [SerializeField]
        [Tooltip("Horizontal axes controlled by the virtual joystick.")]
        private Controllable[] _horizontalAxes = { };

        [FormerlySerializedAs("yAxes")]
        [SerializeField]
        [Tooltip("Vertical axes controlled by the virtual joystick.")]
        private Controllable[] _verticalAxes = { };

        private VirtualJoystick _joystick;

        #region MonoBehaviour
        private void Awake()
        {
            _joystick = GetComponent<VirtualJoystick>();
        }

        private void Update()
        {
            // The raw Position is passed, so the joystick's lock multipliers are not applied here;
            // empty arrays simply do nothing. Input is re-sent every frame even when the position
            // has not changed.
            foreach (Controllable xAxis in _horizontalAxes)
            {
                xAxis.SetInput(_joystick.Position.x);
            }

            foreach (Controllable yAxis in _verticalAxes)
            {
                yAxis.SetInput(_joystick.Position.y);
            }
        }
        #endregion
    }
}
