using UnityEngine;
using static ALRAREL.ALRAREL_XR_ControllerModel_ProgressBar_Controller;

namespace ALRAREL
{
    /// <summary>
    /// Animates an Oculus Touch controller model. Trigger, grip and thumbstick are rotated from
    /// their captured rest rotations, and the buttons are shifted from their captured rest
    /// positions.
    /// </summary>
    public class ALRAREL_XR_ControllerModel_Oculus_Touch : ALRAREL_XR_ControllerModel_Base, I_ALRAREL_XR_ControllerModel_Oculus_Touch
    {
        #region Variables
        /// <summary>
        /// Maximum rotation angle of thumbstick degreewise.
        /// </summary>
        internal const float MAX_THUMBSTICK_ROTATIONANGLE = -25f;
        /// <summary>
        /// Maximum rotation angle of trigger degreewise.
        /// </summary>
        internal const float MAX_TRIGGER_ROTATIONANGLE = -22f;
        /// <summary>
        /// Maximum rotation angle of grip degreewise.
        /// </summary>
        internal const float MAX_GRIP_ROTATIONANGLE = 10f;
        /// <summary>
        /// Distance the menu button will be moved when pressed.
        /// </summary>
        internal const float MENU_PRESSED_DISTANCE = -2.000015E-06f;
        /// <summary>
        /// Distance the primary and secondary button will be moved when pressed.
        /// </summary>
        internal const float PRIMARY_SECONDARY_PRESSED_DISTANCE = 0.002f;
        /// <summary>
        /// Default Quaternion of initial trigger rotation.
        /// </summary>
        internal Quaternion _initialTriggerRotation = Quaternion.identity;
        /// <summary>
        /// Default Quaternion of initial thumbsticks rotation.
        /// </summary>
        internal Quaternion _initialThumbstickRotation = Quaternion.identity;
        /// <summary>
        /// Default Quaternion of initial grip rotation.
        /// </summary>
        internal Quaternion _initialGripRotation = Quaternion.identity;
        /// <summary>
        /// Default Vector3 of the initial button position.
        /// </summary>
        internal Vector3 _initialPrimaryButtonPosition = Vector3.zero;
        /// <summary>
        /// Default Vector3 of the initial button position.
        /// </summary>
        internal Vector3 _initialSecondaryButtonPosition = Vector3.zero;
        /// <summary>
        /// Default Vector3 of the initial menu position.
        /// </summary>
        internal Vector3 _initialMenuPosition = Vector3.zero;
        #endregion
        #region Constructors
        #endregion

        #region MonoBehaviour
        private void Awake()
        {
            base.Awake();
            // The keys are plain strings, so anything that looks buttons up must use exactly these
            // names. This runs after base.Awake(), and it reads the button transforms.
            _progressBarController.SetButtonnameButtoninfoDictionary(new System.Collections.Generic.Dictionary<string, ButtonInfo>() {
                { "PrimaryButton", new ButtonInfo(_primaryButton._transform, null) },
                { "SecondaryButton", new ButtonInfo(_secondaryButton._transform, null) },
                { "Menu", new ButtonInfo(_menu._transform, null) }
            });
        }
        #endregion
        #region Functions
        /// <summary>
        /// The rest pose is read by child index under child 1: 0 primary, 1 secondary, 2
        /// thumbstick, 3 trigger, 4 grip, 5 menu. Reordering the model hierarchy changes which part
        /// each value comes from, and a missing index throws.
        /// </summary>
        internal override void InitializeReferences()
        {
            //Set the initial rotation and position for the referenced components.
            _initialTriggerRotation = transform.GetChild(1).GetChild(3).localRotation;
            _initialThumbstickRotation = transform.GetChild(1).GetChild(2).localRotation;
            _initialGripRotation = transform.GetChild(1).GetChild(4).localRotation;
            _initialPrimaryButtonPosition = transform.GetChild(1).GetChild(0).localPosition;
            _initialSecondaryButtonPosition = transform.GetChild(1).GetChild(1).localPosition;
            _initialMenuPosition = transform.GetChild(1).GetChild(5).localPosition;
        }

        internal override void OnTriggerMoved(float value)
        {
            // The tilt scales linearly with value about local X. For example, value 0.5 gives 0.5
            // × -22 = -11 degrees. Multiplying after the rest rotation applies the tilt in the
            // part's own frame, and value 0 gives back the rest rotation exactly.
            Quaternion rot = _initialTriggerRotation * Quaternion.Euler(value * MAX_TRIGGER_ROTATIONANGLE, 0, 0);
            _trigger._transform.localRotation = rot;
        }

        internal override void OnGripMoved(float value)
        {
            // This uses the same scheme as the trigger, reaching +10 degrees about X at value 1.
            _grip._transform.localRotation = _initialGripRotation * Quaternion.Euler(value * MAX_GRIP_ROTATIONANGLE, 0, 0);
        }

        internal override void OnThumbStickMoved(Vector2 value)
        {
            Quaternion rot = _thumbstick._transform.localRotation;
            // Both hands tilt +25 degrees about Z per unit of y. Only the x term differs by hand:
            // value.x = 1 gives +25 degrees about Y on the left and -25 on the right.
            if (_controllerType == ControllerType.Left)
            {
                rot = _initialThumbstickRotation * Quaternion.Euler(0, value.x * -MAX_THUMBSTICK_ROTATIONANGLE, value.y * -MAX_THUMBSTICK_ROTATIONANGLE);
            }
            else
            {
                rot = _initialThumbstickRotation * Quaternion.Euler(0, value.x * MAX_THUMBSTICK_ROTATIONANGLE, value.y * -MAX_THUMBSTICK_ROTATIONANGLE);
            }
            _thumbstick._transform.localRotation = rot;
        }

        internal override void OnMenuPressed()
        {
            // Only the left controller's menu moves. On the right, a press changes nothing, while
            // release still restores the rest position.
            if (_controllerType == ControllerType.Left)
            {
                var targetPosition = _initialMenuPosition;
                var localPositionOffset = Quaternion.Inverse(_menu._transform.localRotation) * new Vector3(0, MENU_PRESSED_DISTANCE, 0);
                targetPosition -= localPositionOffset;
                _menu._transform.localPosition = targetPosition;
            }
        }

        internal override void OnMenuReleased()
        {
            // Releases always return to the stored rest value, so repeated press events never
            // accumulate an offset.
            _menu._transform.localPosition = _initialMenuPosition;
        }

        internal override void OnPrimaryButtonPressed()
        {
            //Get local pressed position for each button component. Since they are rotated we can not use just simple transform.localPosition
            var targetPosition = _initialPrimaryButtonPosition;
            // Left adds and right subtracts the same rotated 0.002 offset, so the two hands push
            // the button in opposite directions. The press always starts from the rest position,
            // not the current one.
            if (_controllerType == ControllerType.Left)
            {
                var localPositionOffset = Quaternion.Inverse(_primaryButton._transform.localRotation) * new Vector3(0, PRIMARY_SECONDARY_PRESSED_DISTANCE, 0);
                targetPosition += localPositionOffset;
            }
            else
            {
                var localPositionOffset = Quaternion.Inverse(_primaryButton._transform.localRotation) * new Vector3(0, PRIMARY_SECONDARY_PRESSED_DISTANCE, 0);
                targetPosition -= localPositionOffset;
            }
            _primaryButton._transform.localPosition = targetPosition;
        }

        internal override void OnPrimaryButtonReleased()
        {
            _primaryButton._transform.localPosition = _initialPrimaryButtonPosition;
        }

        internal override void OnSecondaryButtonPressed()
        {
            //Get local pressed position for each button component. Since they are rotated we can not use just simple transform.localPosition
            var targetPosition = _initialSecondaryButtonPosition;
            // This follows the same per-hand sign rule as the primary button.
            if (_controllerType == ControllerType.Left)
            {
                var localPositionOffset = Quaternion.Inverse(_secondaryButton._transform.localRotation) * new Vector3(0, PRIMARY_SECONDARY_PRESSED_DISTANCE, 0);
                targetPosition += localPositionOffset;
            }
            else
            {
                var localPositionOffset = Quaternion.Inverse(_secondaryButton._transform.localRotation) * new Vector3(0, PRIMARY_SECONDARY_PRESSED_DISTANCE, 0);
                targetPosition -= localPositionOffset;
            }
            _secondaryButton._transform.localPosition = targetPosition;
        }

        internal override void OnSecondaryButtonReleased()
        {
            _secondaryButton._transform.localPosition = _initialSecondaryButtonPosition;
        }
        #endregion
    }
}
