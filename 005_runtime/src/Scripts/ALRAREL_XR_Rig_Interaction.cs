/*
 * Front component for the XR rig. Awake finds the origin, the XR UI input module and locomotion,
 * and routes InputDevices connect, disconnect and config-change events to the origin's device
 * update. Start snapshots the active loaders for logging, logs headset active changes, applies the
 * serialized settings and starts XR when XR management's automatic running is on. ActivateXR
 * either starts XR through a coroutine that initializes the loader and then the subsystems, or
 * stops the subsystems and deinitializes the loader at once. The remaining methods push settings
 * to the controllers' ray interactors and the UI module, or forward to the origin and locomotion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.XR.CoreUtils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Interaction.Toolkit.UI;
using UnityEngine.XR.Management;

namespace ALRAREL
{
    /// <summary>
    /// GetComponent in Awake relies on locomotion being on this same object.
    /// </summary>
    [RequireComponent(typeof(ALRAREL_XR_Locomotion))]
    public class LanlaDor: ALRAREL_XR_Element, I_LanlaDor
    {
        /// <summary>
        /// The threshold below is written to XRUIInputModule.trackedDeviceDragThresholdMultiplier;
        /// a higher multiplier lets a tracked pointer move farther before a press turns into a
        /// drag.
        /// </summary>
        [Header("Interaction settings")]
        [Tooltip("Movement range while interacting with UI elements (higher value allow easier UI interactions)")]
        [SerializeField][Range(1.0f, 10.0f)] private float _uiInteractionThreshold = 5.0f;
        [SerializeField] private InteractionLayerMask _interactionLayerMask; // https://docs.unity3d.com/Packages/com.unity.xr.interaction.toolkit@2.0/manual/interactor-hit-filtering.html
        /// <summary>
        /// When true, five seconds after XR starts the headset display information is refreshed
        /// with deactivation enabled, so the origin is hidden if no headset display is running.
        /// </summary>
        [SerializeField] private bool _usingAlsoNonVRCameras = false;

        // INTERNAL VARIABLES
        // Components
        // https://docs.unity3d.com/Packages/com.unity.xr.interaction.toolkit@1.0/manual/locomotion-teleportation.html
        private I_ALRAREL_XR_Origin _xrRig;
        private XRUIInputModule _xrUIInput;
        private ALRAREL_XR_Locomotion _xrLocomotion;
        // Values for changing XR mode
        // https://docs.unity3d.com/Packages/com.unity.xr.management@4.2/api/UnityEngine.XR.Management.XRManager.html
        // https://docs.unity3d.com/Packages/com.unity.xr.management@4.1/manual/StartStopXR.html
        private List<XRLoader> _loaders;

        // Internal methods for initializing
        internal void Awake()
        {
            // Searches inactive children too; the headset, controllers and hands are all reached
            // through this origin.
            _xrRig = GetComponentInChildren<I_ALRAREL_XR_Origin>(true);
            _xrUIInput = GetComponentInChildren<XRUIInputModule>(true);
            _xrLocomotion = GetComponent<ALRAREL_XR_Locomotion>();
            Ensure.ArgumentNotNull(_xrRig, "_xrRig");
            Ensure.ArgumentNotNull(_xrUIInput, "_xrUIInput");
            Ensure.ArgumentNotNull(_xrLocomotion, "_xrLocomotion");
            // Add events there as they do not seem to work via the editor or first for After Awake or later due to some
            // reasons. No enough time to investigate this right now.
            InputDevices.deviceConnected += (InputDevice device) => _xrRig.UpdateDeviceInformationDependingOnType(device);
            InputDevices.deviceDisconnected += (InputDevice device) => _xrRig.UpdateDeviceInformationDependingOnType(device);
            InputDevices.deviceConfigChanged += (InputDevice device) => _xrRig.UpdateDeviceInformationDependingOnType(device);
        }

        private void OnValidate()
        {
            // In the editor this can run before Awake, when both setters only store the value, so
            // Start calls OnValidate again once the components exist.
            SetUIInteractionThreshold(_uiInteractionThreshold);
            SetInteractionLayerMask(_interactionLayerMask);
        }
        
        private void Start()
        {
            // A copy made for the log line; activeLoaders is read only here.
            _loaders = XRGeneralSettings.Instance.Manager.activeLoaders.ToList();
            Debug.Log($"Initial XR loaders: " + string.Join(",", _loaders));
            _xrRig.GetHeadset().AddListenerOnActiveAndAware((active) => OnHeadsetActiveAndAware(active));
            OnValidate();
            if (XRGeneralSettings.Instance.Manager.automaticRunning)
            {
                // Only with automatic running enabled; otherwise XR starts when a caller uses
                // ActivateXR.
                ActivateXR(true);
            }
        }

        
        public void SetInteractionLayerMask(InteractionLayerMask layerMask)
        {
            _interactionLayerMask = layerMask;
            
            // Only the left controller is checked for null, and the right one is assumed present
            // whenever the left exists.
            if (_xrRig == null || _xrRig.GetController(ALRAREL_XR_Hand.Side.LEFT) == null) return;
            
            I_ALRAREL_XR_RayInteractorLine xrControllerLeft = _xrRig.GetController(ALRAREL_XR_Hand.Side.LEFT).GetRayInteractorLine();
            // Without a left ray line the right controller keeps its old mask too.
            if (xrControllerLeft == null) return;
            xrControllerLeft.SetInteractionLayerMask(layerMask);
            
            I_ALRAREL_XR_RayInteractorLine xrControllerRight = _xrRig.GetController(ALRAREL_XR_Hand.Side.RIGHT).GetRayInteractorLine();
            xrControllerRight.SetInteractionLayerMask(layerMask);
        }


        public void SetTeleportationLayerMask(InteractionLayerMask layerMask)
        {
            if (_xrLocomotion != null) 
            {
                _xrLocomotion.SetTeleportationLayerMask(layerMask);
            }
        }

        public void ActivateXR(bool activate, bool logErrors = true) 
        {
            if (activate)
            {
                // Returns before XR is running, because the coroutine does the work over later
                // frames; stopping happens at once.
                StartCoroutine(StartXRAsync(logErrors));
            } else 
            {
                StopXR();
            }
        }

        IEnumerator StartXRAsync(bool logErrors = true) 
        {
            // Yielding the loader coroutine waits until initialization finishes; activeLoader is
            // null afterwards when no loader could start.
            yield return XRGeneralSettings.Instance.Manager.InitializeLoader(); // https://forum.unity.com/threads/xr-management-unityxrmanagement-1-0-9-runtimeinitializeonload-removed.750022/#post-5950445

            if (XRGeneralSettings.Instance.Manager.activeLoader == null) {
                string errorMessage = "OpenXR loaders failed. Please check if your headset is properly connected and setup.";
                // logErrors only picks the log level; the failure is logged either way.
                if (logErrors) 
                {
                    Debug.LogError($"{errorMessage}");
                }
                else
                {
                    Debug.LogWarning($"{errorMessage}");
                }
            }
            else
            {
                Debug.Log($"Starting XR...");
                XRGeneralSettings.Instance.Manager.StartSubsystems();
                // One frame passes before the devices are listed.
                yield return null; // Give xr manager some time to properly initialize the subsystem
                List<InputDevice> devices = new List<InputDevice>();
                InputDevices.GetDevices(devices);
                Debug.Log($"Found '{devices.Count}' XR devices: [{string.Join(",", devices.Select(x => x.name))}]");
                if (_usingAlsoNonVRCameras)
                {
                    // Inside this branch the argument is true, so the origin is deactivated if no
                    // display subsystem runs after five seconds.
                    StartCoroutine(WaitUntilAction(5, () => _xrRig.GetHeadset().UpdateDisplaySubsystemInformation(_usingAlsoNonVRCameras)));
                }
            }
        }

        private void StopXR()
        {
            Debug.Log($"Stopping XR");
            // Without completed initialization nothing is stopped and only a warning is logged.
            if (XRGeneralSettings.Instance.Manager.isInitializationComplete)
            {
                // Subsystems are stopped before the loader is deinitialized.
                XRGeneralSettings.Instance.Manager.StopSubsystems();
                XRGeneralSettings.Instance.Manager.DeinitializeLoader();
                Debug.Log($"Stopped XR subsystem");
            } else
            {
                Debug.LogWarning($"Could not stop as initialization was not completed");
            }
        }

        private IEnumerator WaitUntilAction(int timeOutInSecs, System.Action action)
        {
            yield return new WaitForSeconds(timeOutInSecs);
            // Runs once after the delay, with no condition checked.
            action();
        }
        private void OnHeadsetActiveAndAware(bool active)
        {
            // Logs "Headset active" for true and "Headset inactive" for false.
            Debug.Log($"Headset {(active ? "" : "in")}active");
        }

        public void SetUIInteractionThreshold(float uiInteractionThreshold)
        {
            _uiInteractionThreshold = uiInteractionThreshold;
            if (_xrUIInput == null) return;
            _xrUIInput.trackedDeviceDragThresholdMultiplier = _uiInteractionThreshold;
        }

        internal ALRAREL_XR_Origin GetRig()
        {
            // The as-cast gives null when the origin found in Awake is another implementation of
            // the interface.
            return _xrRig as ALRAREL_XR_Origin;
        }

        public I_ALRAREL_XR_Headset GetHeadset()
        {
            return _xrRig.GetHeadset();
        }

        public I_ALRAREL_XR_Controller GetController(ALRAREL_XR_Hand.Side side)
        {
            return _xrRig.GetController(side);
        }

        public I_ALRAREL_XR_Locomotion GetLocomotion()
        {
            return _xrLocomotion;
        }

        public I_ALRAREL_XR_Hand GetHand(ALRAREL_XR_Hand.Side side)
        {
            return _xrRig.GetHand(side);
        }

        public void ShowControllerHints()
        {
            // Parameterless overload using the same 10 second default.
            ShowControllerHints(10.0f);
        }

        public void ShowControllerHints(float durationInSecs = 10.0f)
        {
            _xrRig.ShowControllerHints(durationInSecs);
        }

        /// <summary>
        /// Concrete subclasses of the generic UnityEvent so fields of these types can be
        /// serialized.
        /// </summary>
        [System.Serializable]
        public class DeviceEvent : UnityEvent<string> { }
        [System.Serializable]
        public class BoolEvent : UnityEvent<bool> { }
    }
}
