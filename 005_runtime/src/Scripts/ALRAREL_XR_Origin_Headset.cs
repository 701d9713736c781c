/*
 * Wraps the XROrigin on the same object as the headset. Awake caches the origin and its first
 * child and tags the origin's camera as the main camera. Start and OnValidate push the serialized
 * height value into the origin's local Y. UpdateDisplaySubsystemInformation looks up the XR
 * display subsystem, copies its display properties into serialized fields, sets _isPresent from
 * whether the subsystem is running, raises _activeEvent and can deactivate the origin's
 * GameObject. UpdateDeviceInformation runs the base device update and then this display refresh,
 * and the movement and height helpers build on the camera's height in origin space.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.XR.CoreUtils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;

namespace ALRAREL
{
    [RequireComponent(typeof(XROrigin))]
    public class ALRAREL_XR_Headset: ALRAREL_XR_BaseDevice, I_ALRAREL_XR_Headset
    {
        /// <summary>
        /// The height value below is written as the origin's local Y rather than added to it, and
        /// the inspector limits it to -10..10 m.
        /// </summary>
        [Header("Settings")]
        [Tooltip("Set additional offset to headset in case tracking was lost or needs to be adjusted manually (in meter)")]
        [SerializeField][Range(-10.0f, 10.0f)] private float _additionalHeightAdjustment = 0.0f;
        /// <summary>
        /// Added to the camera's height in GetCurrentVRUserHeight to reach the top of the head.
        /// </summary>
        public float _eyeToHeadTopDistanceInM = 0.115f; // Average is 115mm 
        private float _deactivateHeadsetOnNoAwareness = 0.0f;

        // Display device information
        [Header("Device information")]
        [SerializeField] private string _id;
        /// <summary>
        /// This field and the ones down to _zNear are snapshots written by
        /// UpdateDisplaySubsystemInformation and serialized so they show in the inspector; nothing
        /// in this class reads them.
        /// </summary>
        [SerializeField] private float _refreshRate;
        [SerializeField] private bool _contentProtectedEnabled;
        [SerializeField] private bool _displayIsOpaque;
        [SerializeField] private XRDisplaySubsystem.ReprojectionMode _reprojectionMode;
        [SerializeField] private bool _sRGB;
        [SerializeField] private XRDisplaySubsystem.TextureLayout _textureLayout;
        [SerializeField] private float _zFar;
        [SerializeField] private float _zNear;

        // INTERNAL VARIABLES
        // Components
        internal XROrigin _xrOrigin;
        internal Transform _cameraOffset;
        // Other
        private const float _waitAndCheckHeadsetTimeInSecs = 5.0f;



        // Internal methods for initializing
        internal void Awake()
        {
            _xrOrigin = GetComponent<XROrigin>();
            // GetChild(0) throws if the origin object has no children, so the origin must keep at
            // least one child.
            _cameraOffset = transform.GetChild(0); // Is 'CameraOffset' per default when setting up XR origin
            // _xrOrigin must already be set here because GetCamera dereferences it; the MainCamera
            // tag is what Camera.main looks for.
            GetCamera().tag = "MainCamera"; // Required for most scripts to detect camera
        }

        internal void Start()
        {
            // In the editor OnValidate can run before Awake, while _xrOrigin is still null and the
            // height is only stored, so Start applies it again.
            OnValidate();
        }

        internal void OnValidate()
        {
            SetAdditionalHeightAdjustment(_additionalHeightAdjustment);
        }

        /// <summary>
        /// _xrOrigin sits on this component's own GameObject, so deactivating it disables this
        /// component as well.
        /// </summary>
        private void SetActive(bool active)
        {
            _xrOrigin.gameObject.SetActive(active);
        }

        public void SetAdditionalHeightAdjustment(float additionalHeightAdjustment)
        {
            _additionalHeightAdjustment = additionalHeightAdjustment;
            // The value is stored before this check, so a call made before Awake is not lost.
            if (_xrOrigin == null) return;
            Vector3 tempPositionWorld = _xrOrigin.transform.localPosition;
            // Replaces Y instead of adding to it: with the origin at local Y 0.3, passing 0.5
            // gives 0.5, not 0.8.
            tempPositionWorld.y = additionalHeightAdjustment;
            _xrOrigin.transform.localPosition = tempPositionWorld;
        }
        
        /**
         * Entry function for universal windows platform:
         * https://forum.unity.com/threads/getting-xrdisplaysubsystem-position-rotation.1002272/
         * More about XR subsystems
         * https://docs.unity3d.com/2020.3/Documentation/Manual/XRSDK-Subsystems.html
         */ 
        public void UpdateDisplaySubsystemInformation(bool deactivateHeadsetOnNoAwareness = false)
        {
            List<XRDisplaySubsystem> subsystems = new List<XRDisplaySubsystem>();
            SubsystemManager.GetInstances(subsystems);

            // With no display subsystem at all, absence is reported, listeners get false, and the
            // origin is hidden only when asked.
            if (subsystems.Count == 0) // No headset connected
            {
                _isPresent = false;
                _activeEvent.Invoke(false);
                if (deactivateHeadsetOnNoAwareness)
                {
                    SetActive(false);
                }
                return;
            }
            if (subsystems.Count > 1)
            {
                Debug.LogError("Multiple XR display subsystems detected. Is this even possible?");
                // With more than one instance, nothing is updated and no event is raised.
                return;
            }
            
            XRDisplaySubsystem headsetDisplaySubsystem = subsystems.First();
            // Presence means the subsystem is running, not merely that it exists.
            _isPresent = headsetDisplaySubsystem.running;
            _id = headsetDisplaySubsystem.subsystemDescriptor.id;
            // The bool result is ignored and the out value is taken as is.
            headsetDisplaySubsystem.TryGetDisplayRefreshRate(out _refreshRate);
            _contentProtectedEnabled = headsetDisplaySubsystem.contentProtectionEnabled;
            _displayIsOpaque = headsetDisplaySubsystem.displayOpaque;
            _reprojectionMode = headsetDisplaySubsystem.reprojectionMode;
            _sRGB = headsetDisplaySubsystem.sRGB;
            _textureLayout = headsetDisplaySubsystem.textureLayout;
            _zFar = headsetDisplaySubsystem.zFar;
            _zNear = headsetDisplaySubsystem.zNear;
            _activeEvent.Invoke(_isPresent);
            // With deactivateHeadsetOnNoAwareness false the origin is always activated; with true
            // it stays active only while the subsystem runs.
            SetActive(!deactivateHeadsetOnNoAwareness || _isPresent);
        }

        public Camera GetCamera()
        {
            return _xrOrigin.Camera.gameObject.GetComponent<Camera>();
        }

        public override void UpdateDeviceInformation(InputDevice device)
        {
            base.UpdateDeviceInformation(device);
            // Passes false so device changes never hide the origin.
            UpdateDisplaySubsystemInformation(false);
        }
        
        /// <summary>
        /// Adds the camera height to the target so a floor point becomes a camera point: target Y 0
        /// with a camera height of 1.6 puts the camera at 1.6, so the origin's floor lands on the
        /// target.
        /// </summary>
        public void MoveToPosition(Vector3 positionWorld)
        {
            // Based on the head center not its bottom.
            positionWorld.y += _xrOrigin.CameraInOriginSpaceHeight;
            _xrOrigin.MoveCameraToWorldLocation(positionWorld);
        }

        public float GetCurrentVRUserHeight()
        {
            // For a camera height of 1.6 m this returns 1.6 + 0.115 = 1.715 m.
            return _xrOrigin.CameraInOriginSpaceHeight + _eyeToHeadTopDistanceInM;
        }

        public GameObject GetXROriginGameObject()
        {
            return _xrOrigin.gameObject;
        }
    }
}
