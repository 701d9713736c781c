/*
 * Animates a Windows Mixed Reality motion controller model from input callbacks. The trigger,
 * thumbstick and dpad get absolute rotations scaled by the input, while the grip, menu button and
 * touch indicator are shifted from rest positions captured in InitializeReferences. Those rest
 * positions must be read before any press or release callback, because the release handlers copy
 * them back. Only the menu button is registered with the progress bar controller.
 */
using UnityEngine;
using static ALRAREL.ALRAREL_XR_ControllerModel_ProgressBar_Controller;

namespace ALRAREL
{
    public class ALRAREL_XR_ControllerModel_WMR_MotionController : ALRAREL_XR_ControllerModel_Base, I_ALRAREL_XR_ControllerModel_WMR_MotionController
    {
        #region Variables
        /// <summary>
        /// Maximum rotation angle of thumbstick degreewise.
        /// </summary>
        internal const float MAX_THUMBSTICK_ROTATIONANGLE = -25f;
        /// <summary>
        /// Maximum rotation angle of trigger degreewise.
        /// </summary>
        internal const float MAX_TRIGGER_ROTATIONANGLE = -20f;
        /// <summary>
        /// Maximum rotation angle of dpad degreewise.
        /// </summary>
        internal const float MAX_DPAD_ROTATIONANGLE = -7f;
        /// <summary>
        /// Z distance the menu button will be moved when pressed.
        /// </summary>
        internal const float MENU_PRESSED_DISTANCE = -2.000015E-06f;
        /// <summary>
        /// X distance the grip will be moved when pressed.
        /// </summary>
        internal const float GRIP_PRESSED_OFFSET = 0.000009029023f;
        /// <summary>
        /// Largest offset of the touch indicator; the touched position is clamped to this length.
        /// </summary>
        internal const float MAX_TOUCHPAD_TOUCHED_DISTANCE = 0.0001174f;
        /// <summary>
        /// Initial grip position Vector3.
        /// </summary>
        internal Vector3 _initialGripPosition = Vector3.zero;
        /// <summary>
        /// Initial Menu position Vector3.
        /// </summary>
        internal Vector3 _initialMenuPosition = Vector3.zero;
        /// <summary>
        /// Rest position of the touch indicator; its z is reused while touched, and the whole
        /// position is restored on release.
        /// </summary>
        internal Vector3 _initialTouchpadTouchedPosition = Vector3.zero;
        #endregion
        #region Constructors
        #endregion

        #region MonoBehaviour
        private void Awake()
        {
            base.Awake();
            _progressBarController.SetButtonnameButtoninfoDictionary(new System.Collections.Generic.Dictionary<string, ButtonInfo>() {
                { "MenuButton", new ButtonInfo(_menu._transform, null) }
            });
        }
        #endregion
        #region Functions
        /// <summary>
        /// Reads rest positions by child index, so the model hierarchy under child 0 must keep this
        /// order: grip at 0, menu at 2, touch indicator at child 3 of child 10.
        /// </summary>
        internal override void InitializeReferences()
        {
            //Set the initial Positions for movin start position
            _initialGripPosition = transform.GetChild(0).GetChild(0).localPosition;
            _initialMenuPosition = transform.GetChild(0).GetChild(2).localPosition;
            _initialTouchpadTouchedPosition = transform.GetChild(0).GetChild(10).GetChild(3).localPosition;
        }

        internal override void OnDPadPressed(Vector2 value)
        {
            // Input y tilts about x and input x tilts about y, with no rest rotation applied; (1,
            // 0) gives a -7 degree turn about y.
            Vector3 rotValue = new Vector3(value.y * MAX_DPAD_ROTATIONANGLE, value.x * MAX_DPAD_ROTATIONANGLE, 0);
            _dpad._transform.localRotation = Quaternion.Euler(rotValue);
        }

        internal override void OnDPadReleased()
        {
            _dpad._transform.localRotation = Quaternion.identity;
        }

        internal override void OnDPadTouched(Vector2 value)
        {
            // X is mirrored. With an initial z of 0, input (1, 0) has exactly the max length and
            // is kept, while (1, 1) is √2 times the max and is scaled back to it; the clamp covers
            // z too.
            Vector3 movmentValue = new Vector3(MAX_TOUCHPAD_TOUCHED_DISTANCE * -value.x, MAX_TOUCHPAD_TOUCHED_DISTANCE * value.y, _initialTouchpadTouchedPosition.z);
            // Shown on every touch and hidden again in OnDPadTouchedReleased.
            _dpadTouched._transform.gameObject.SetActive(true);
            _dpadTouched._transform.localPosition = Vector3.ClampMagnitude(movmentValue, MAX_TOUCHPAD_TOUCHED_DISTANCE);
        }

        internal override void OnDPadTouchedReleased()
        {
            _dpadTouched._transform.localPosition = _initialTouchpadTouchedPosition;
            _dpadTouched._transform.gameObject.SetActive(false);
        }

        internal override void OnTriggerMoved(float value)
        {
            // Absolute angle: 1 gives -20 degrees about x, and 0.5 gives -10.
            Vector3 rotValue = new Vector3(value * MAX_TRIGGER_ROTATIONANGLE, 0, 0);
            _trigger._transform.localRotation = Quaternion.Euler(rotValue);
        }

        internal override void OnGripMoved(float value)
        {
            // Shifts the grip by a fixed x offset from rest: positive for the left controller,
            // negative otherwise.
            if (_controllerType == ControllerType.Left)
            {
                _grip._transform.localPosition = _initialGripPosition + new Vector3(GRIP_PRESSED_OFFSET, 0, 0);
            }
            else
            {
                _grip._transform.localPosition = _initialGripPosition - new Vector3(GRIP_PRESSED_OFFSET, 0, 0);
            }
        }

        internal override void OnGripReleased()
        {
            _grip._transform.localPosition = _initialGripPosition;
        }

        internal override void OnThumbStickMoved(Vector2 value)
        {
            // Same axis mapping as the dpad, with a -25 degree limit: y of 1 tilts -25 degrees
            // about x.
            Vector3 rotValue = new Vector3(value.y * MAX_THUMBSTICK_ROTATIONANGLE, value.x * MAX_THUMBSTICK_ROTATIONANGLE, 0);
            _thumbstick._transform.localRotation = Quaternion.Euler(rotValue);
        }

        internal override void OnMenuPressed()
        {
            var targetPosition = _initialMenuPosition;
            // Only z moves, by MENU_PRESSED_DISTANCE; OnMenuReleased copies the rest position
            // back.
            targetPosition.z += MENU_PRESSED_DISTANCE;
            _menu._transform.localPosition = targetPosition;
        }

        internal override void OnMenuReleased()
        {
            _menu._transform.localPosition = _initialMenuPosition;
        }
        #endregion
    }
}
