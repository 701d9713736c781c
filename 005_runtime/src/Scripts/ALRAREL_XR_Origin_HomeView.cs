/*
 * Toggles the home view on a hold gesture. Awake finds the content canvas and camera among its
 * children, falls back to Camera.main for placement and subscribes to each open/close action. A
 * hold flips both child objects and moves the content in front of the viewer. It also disables the
 * left- and right-hand XRI action maps while the view is open, re-enables them on close, and then
 * raises the open or close event. Start hides the view, and OnDestroy removes the action
 * subscriptions added in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;

namespace ALRAREL
{
    /**
     * GameObject which allows for a component (UI) with a given camera associated to pop up in front of the user.
     * The component and camera are set as inactive if the home button is not pressed and active if it is
     */
    public class ALRAREL_XR_HomeView : ALRAREL_XR_BaseMenu, I_ALRAREL_XR_HomeView
    {
        [SerializeField] private List<InputActionProperty> _openCloseActions;
        [Tooltip("If no camera is given the main camera will be used.")]
        [SerializeField] private Camera _camera;
        /// <summary>
        /// Must hold action maps named by the two constants below, since SetActionMapEnabled calls
        /// Enable or Disable on the looked-up map directly.
        /// </summary>
        [SerializeField] private InputActionAsset _inputActionAsset;

        internal GameObject _homeViewContent;
        internal GameObject _cameraGameObject;
        private const float _distanceToCameraInMeter = 2.0f;
        private const string _actionMapNameLeft = "XRI LeftHand";
        private const string _actionMapNameRight = "XRI RightHand";
        
        /// <summary>
        /// Both child searches include inactive objects and this object itself, so the camera used
        /// is the first one found in that order; the content canvas must exist or reading its
        /// gameObject throws.
        /// </summary>
        internal void Awake()
        {
            // One child from this script should include a menu canvas (ALRAREL HomeView content)
            _homeViewContent = GetComponentInChildren<ALRAREL_XR_CanvasScaler>(true).gameObject;
            // One child from this script should include a camera (ALRAREL HomeView camera)
            _cameraGameObject = GetComponentInChildren<Camera>(true).gameObject;
            // Camera.main returns the enabled camera tagged MainCamera, or null, and with null
            // UpdateTransform does nothing.
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            
            foreach (InputActionProperty action in _openCloseActions)
            {
                action.action.performed += OnOpenClose;
            }
        }
        
        private void OnDestroy()
        {
            foreach (InputActionProperty action in _openCloseActions)
            {
                action.action.performed -= OnOpenClose;
            }
        }

        public void Start()
        {
            SetActivated(false);
        }

        private void OnOpenClose(InputAction.CallbackContext actionContext)
        {
            // The performed callback can come from other interactions on the same action; only a
            // completed hold toggles the view.
            if (actionContext.interaction is HoldInteraction)
            {
                // Read before toggling, since IsActivated reports the new state afterwards.
                bool isCurrentlyOpened = IsActivated();
                SetActivated(!IsActivated());
                // The maps are enabled when the view was open and is now closing, and disabled
                // when it was closed and is now opening.
                SetActionMapEnabled(_actionMapNameLeft, isCurrentlyOpened);
                SetActionMapEnabled(_actionMapNameRight, isCurrentlyOpened);
                if (!isCurrentlyOpened)
                {
                    _onOpen.Invoke();
                } else
                {
                    _onClose.Invoke();
                }
            }
        }

        public void SetActivated(bool active)
        {
            if (_homeViewContent == null && _cameraGameObject != null) return;
            _homeViewContent.SetActive(active);
            _cameraGameObject.SetActive(active);
            // Repositioning on every toggle places the view in front of the current gaze each time
            // it opens.
            UpdateTransform();
        }

        public bool IsActivated()
        {
            if (_homeViewContent == null) return false;
            // activeInHierarchy is also false when a parent is inactive.
            return _homeViewContent.activeInHierarchy;
        }
        
        private void UpdateTransform()
        {
            if (_homeViewContent != null && _camera != null)
            {
                // Position 2 meters in front of the user
                Vector3 normalizedDirection = Vector3.ProjectOnPlane(_camera.transform.forward, Vector3.up).normalized;
                // Projecting forward onto the horizontal plane keeps the view level at camera
                // height even when looking down. Looking straight up or down gives a zero vector,
                // which leaves the content at the camera position.
                Vector3 distanceToCameraOffset = normalizedDirection * _distanceToCameraInMeter;
                _homeViewContent.transform.position = _camera.transform.position + distanceToCameraOffset;
                // The content's forward axis points along that horizontal view direction and is
                // kept upright.
                _homeViewContent.transform.rotation = Quaternion.LookRotation(normalizedDirection, Vector3.up);
            }
        }

        private void SetActionMapEnabled(string actionMapName, bool enable)
        {
            if (enable)
            {
                _inputActionAsset.FindActionMap(actionMapName).Enable();
            } else
            {
                _inputActionAsset.FindActionMap(actionMapName).Disable();
            }
        }
    }
}
