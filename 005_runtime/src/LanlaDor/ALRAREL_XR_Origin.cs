/*
 * Finds the headset, two hands with their controllers, and up to two controller-hint components
 * beneath this object, then routes XR device information and hint requests to them. Awake resolves
 * these references, so the other methods depend on it having run. Start passes each device
 * currently reported by the XR input system to UpdateDeviceInformationDependingOnType. That method
 * classifies the device from its characteristic flags and forwards it to the headset or to the
 * matching controller. ShowControllerHints filters each controller's active actions and shows
 * hints for them at the controller model, and the getters return the cached references.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ALRAREL
{
    /// <summary>
    /// The parent object of controllers and HMD.
    /// </summary>
    public class ALRAREL_XR_Origin : MonoBehaviour, I_ALRAREL_XR_Origin
    {
        /// <summary>
        /// Used only to route devices; UNKNOWN devices fall through the switch and are ignored.
        /// </summary>
        public enum DeviceType
        {
            UNKNOWN,
            HEADSET,
            LEFTCONTROLLER,
            RIGHTCONTROLLER
        }

        private I_ALRAREL_XR_Headset _xrHeadset;

        private I_ALRAREL_XR_Hand _leftHand;
        private I_ALRAREL_XR_Hand _rightHand;
        private I_ALRAREL_XR_ControllerHints _leftControllerHints;
        private I_ALRAREL_XR_ControllerHints _rightControllerHints;

        private I_ALRAREL_XR_Controller _leftController;
        private I_ALRAREL_XR_Controller _rightController;

        #region MonoBehaviour

        internal void Awake()
        {
            _xrHeadset = GetComponentInChildren<ALRAREL_XR_Headset>(true);
            Ensure.ArgumentNotNull(_xrHeadset, nameof(_xrHeadset));

            ALRAREL_XR_Hand[] hands = GetComponentsInChildren<ALRAREL_XR_Hand>(true);

            // A count other than two only logs an error; the lookups below still run.
            if (hands.Length != 2)
            {
                Debug.LogError("Invalid controller setup!");
            }

            // LINQ First throws InvalidOperationException if no hand reports the requested side.
            _leftHand = hands.First(x => x.GetSide() == ALRAREL_XR_Hand.Side.LEFT);
            _rightHand = hands.First(x => x.GetSide() == ALRAREL_XR_Hand.Side.RIGHT);

            _leftController = _leftHand.GetController();
            _rightController = _rightHand.GetController();

            Ensure.ArgumentNotNull(_leftController, nameof(_leftController));
            Ensure.ArgumentNotNull(_rightController, nameof(_rightController));

            var controllerHints = GetComponentsInChildren<ALRAREL_XR_ControllerHints>(true);
            // Hints are assigned by their order in the hierarchy, not by side: the first becomes
            // left and the second right. Any further ones are ignored, and with none both stay
            // null, which ShowControllerHints checks for.
            if (controllerHints.Length >= 1)
            {
                _leftControllerHints = controllerHints[0];
            }
            if (controllerHints.Length >= 2)
            {
                _rightControllerHints = controllerHints[1];
            }
        }

        private void Start()
        {
            InitializeDeviceInformations();
        }

        #endregion

        #region Methods

        private void InitializeDeviceInformations()
        {
            List<UnityEngine.XR.InputDevice> devices = new List<UnityEngine.XR.InputDevice>();
            // This runs once from Start, so a device that connects later is handled only if
            // UpdateDeviceInformationDependingOnType is called for it.
            UnityEngine.XR.InputDevices.GetDevices(devices);

            foreach (UnityEngine.XR.InputDevice device in devices)
            {
                UpdateDeviceInformationDependingOnType(device);
            }
        }

        /// <summary>
        /// Depending on the given device type, we update device informations of the corresponding type.
        /// </summary>
        public void UpdateDeviceInformationDependingOnType(UnityEngine.XR.InputDevice device)
        {
            Ensure.ArgumentNotNull(device, nameof(device));

            switch (GetDeviceType(device))
            {
                case DeviceType.HEADSET:
                    (_xrHeadset as ALRAREL_XR_Headset).UpdateDeviceInformation(device);
                    break;
                case DeviceType.LEFTCONTROLLER:
                    (_leftController as ALRAREL_XR_Controller).UpdateDeviceInformation(device);
                    break;
                case DeviceType.RIGHTCONTROLLER:
                    (_rightController as ALRAREL_XR_Controller).UpdateDeviceInformation(device);
                    break;
                default:
                    break;
            }
        }

        private DeviceType GetDeviceType(UnityEngine.XR.InputDevice device)
        {
            // HeadMounted is tested first, so a device flagged both HeadMounted and Controller
            // counts as a headset. Any controller without the Left flag is routed to the right
            // controller, including one with neither side flag.
            if ((device.characteristics & UnityEngine.XR.InputDeviceCharacteristics.HeadMounted) != 0)
            {
                return DeviceType.HEADSET;
            }
            else if ((device.characteristics & UnityEngine.XR.InputDeviceCharacteristics.Controller) != 0)
            {
                if ((device.characteristics & UnityEngine.XR.InputDeviceCharacteristics.Left) != 0)
                {
                    return DeviceType.LEFTCONTROLLER;
                }
                return DeviceType.RIGHTCONTROLLER;
            }

            return DeviceType.UNKNOWN;
        }

        public void ShowControllerHints(float? duration)
        {
            // A null duration lets each side use its own hint component's GetDuration, while a
            // given value overrides both. For example, passing 3 shows both sides for 3 seconds.
            if (_leftControllerHints != null) ShowControllerHints(_leftController, _leftControllerHints, duration.HasValue ? duration.Value : _leftControllerHints.GetDuration());
            if (_rightControllerHints != null) ShowControllerHints(_rightController, _rightControllerHints, duration.HasValue ? duration.Value : _rightControllerHints.GetDuration());
        }

        /// <summary>
        /// Highlights the active actions using the given controller hints.
        /// </summary>
        private void ShowControllerHints(I_ALRAREL_XR_Controller controller, I_ALRAREL_XR_ControllerHints controllerHints, float durationInSecs = 10f)
        {
            var activeActions = (controller as ALRAREL_XR_Controller).GetActiveActions();
            // Drops actions that lack a transform or an input action before the hints are anchored
            // to the controller model's transform.
            activeActions = activeActions.Where(x => x._transform != null && x._inputAction != null).ToList();
            controllerHints.ShowHintsForActions(controller.GetControllerModel().GetTransform(), activeActions, durationInSecs);
        }

        /// <summary>
        /// Returns the headset of the player.
        /// </summary>
        public I_ALRAREL_XR_Headset GetHeadset()
        {
            return _xrHeadset;
        }

        /// <summary>
        /// Returns the controller on the specified side.
        /// </summary>
        public I_ALRAREL_XR_Controller GetController(ALRAREL_XR_Hand.Side side)
        {
            switch (side)
            {
                case ALRAREL_XR_Hand.Side.LEFT:
                    return _leftController;
                case ALRAREL_XR_Hand.Side.RIGHT:
                    return _rightController;
            }

            // Values other than LEFT and RIGHT fall back to the right controller.
            return _rightController;
        }

        /// <summary>
        /// Returns the hand on the specified side.
        /// </summary>
        public I_ALRAREL_XR_Hand GetHand(ALRAREL_XR_Hand.Side side)
        {
            switch (side)
            {
                case ALRAREL_XR_Hand.Side.LEFT:
                    return _leftHand;
                case ALRAREL_XR_Hand.Side.RIGHT:
                    return _rightHand;
            }

            // Values other than LEFT and RIGHT fall back to the right hand.
            return _rightHand;
        }

        #endregion
    }
}
