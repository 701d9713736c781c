/*
 * Moves the simulation camera rig between a saved site view and selected waypoints, then lets a
 * virtual joystick move and turn it at the waypoint. NavigateToWayPoint and ResetToSiteView only
 * record start and target values and raise a flag. Update then runs the matching transition each
 * frame, interpolating the parent's position, its pitch and yaw through CustomCameraController,
 * and the camera's local z. Zenject calls Setup before Start, which fetches the camera transforms,
 * and Update does nothing while AR mode is on. A back press returns to the site view.
 */
using System;
using Cinemachine;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Simulation;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.SiteplannerCustomCamera
{
    public class SiteplannerWaypointController : MonoBehaviour
    {
        [JetBrains.Annotations.NotNull]
        private Transform _cameraParent;
        [JetBrains.Annotations.NotNull]
        private Transform _simulationCamera;
        
        
        [Header("Joystick")]
        [SerializeField]
        [Required]
        private VirtualJoystickView _virtualJoystick;

        /// <summary>
        /// Supplies the camera transforms and receives the rotation and waypoint movement calls.
        /// </summary>
        private CustomCameraController _customCameraController;

        private IBackNavigationNotificationService _backNavigation;

        /// <summary>
        /// Joystick movement and rotation multipliers used by DoMovement.
        /// </summary>
        [Header("Speed factors for windows")]
        [SerializeField]
        private float _waypointMovementSpeed = 1f;
        [SerializeField]
        private float _waypointRotationSpeed = 1f;

        [Header("Speed factors for windows")]
        [Space(5)]
        [SerializeField]
        private float _waypointMovementSpeediOS = 0.5f;
        [SerializeField]
        private float _waypointRotationSpeediOS = 0.7f;
        [Header("Waypoint camera transition speed")]
        [Space(5)]
        [SerializeField]
        private float _cameraTransitionSpeed = 1f;
        /// <summary>
        /// True from the end of a waypoint transition until ResetToSiteView; while it is true,
        /// Update also applies joystick input.
        /// </summary>
        public bool isCameraAtWaypoint { get; private set; }

        /// <summary>
        /// Site view captured by SaveCameraTransforms and restored by ResetToSiteView.
        /// </summary>
        private Vector3 _originalPositionCameraParent;
        private Vector3 _originalRotationCameraParent;
        private float _originalLocalPositionMainCameraZ;

        /// <summary>
        /// Transition clock advanced by deltaTime × _cameraTransitionSpeed; at speed 1 a transition
        /// lasts one second.
        /// </summary>
        private float _lerpDuration;
        private const float _lerpMin = 0f;
        private const float _lerpLimitForSimCam = 0.5f;
        private const float _lerpMax = 1f;
        private float _currentLerpValue;
        /// <summary>
        /// At most one of these flags is set; each public entry point sets one and clears the
        /// other.
        /// </summary>
        private bool _enableCameraMovementForSelectedWaypoint;
        private bool _enableCameraMovementForReset;

        private Vector3 _targetCameraParentPosition;
        private Vector3 _targetCameraParentRotation;
        private float _targetSimulationCameraPositionZ;

        private Vector3 _currentCameraParentPosition;
        private Vector3 _currentCameraParentRotation;
        private float _currentSimulationCameraPositionZ;

        private GameObject _cameraParentDirection;
        private IARSimulationService _arSimulationService;
        
        [SerializeField]
        private float sitePlannerFOV = 40f;
        
        [SerializeField]
        private float wayPointFOV_IOS = 70f;
        [SerializeField]
        private float wayPointFOV_Win = 70f;
        
        private GameObject _currentWaypoint;

        [Inject]
        private void Setup(
            [NotNull] IBackNavigationNotificationService backNavigation,
            [NotNull] CustomCameraController customCameraController,
            [NotNull] IARSimulationService arSimulationService)
        {
            _backNavigation = backNavigation ?? throw new ArgumentNullException(nameof(backNavigation));
            _customCameraController = customCameraController ?? throw new ArgumentNullException(nameof(customCameraController));
            _arSimulationService = arSimulationService ?? throw new ArgumentNullException(nameof(arSimulationService));
        }

        private void Start()
        {
            _cameraParent = _customCameraController.GetSimulationCameraParentTransform();
            _simulationCamera = _customCameraController.GetSimulationCameraTransform(); 
            _backNavigation.NavigatingBack += HandleSecondaryNavigationBackButtonPress;

            // Helper object placed under the camera parent's parent, so its local position matches
            // the parent's. DoMovement gives it yaw only, to get level forward and right vectors.
            _cameraParentDirection = new GameObject();
            _cameraParentDirection.transform.SetParent(_cameraParent.parent);
            simulationCameraComponent = _simulationCamera.GetComponent<Camera>();
        }

        private void OnDestroy()
        {
            _backNavigation.NavigatingBack -= HandleSecondaryNavigationBackButtonPress;
        }

        public void NavigateToWayPoint(Transform wayPointTransform)
        {
            // The site view is saved only when leaving it, so hopping between waypoints keeps the
            // original view as the reset target.
            if (!isCameraAtWaypoint)
            {
                SaveCameraTransforms();
            }
            
            _currentCameraParentPosition = _cameraParent.position;
            _currentCameraParentRotation = _cameraParent.eulerAngles;
            var localPosition = _simulationCamera.localPosition;
            _currentSimulationCameraPositionZ = localPosition.z;
            
            _targetCameraParentPosition = wayPointTransform.position;
            Vector3 targetRotation  = wayPointTransform.eulerAngles;
            // Only pitch and yaw are copied; z is not used, because UpdateCameraParentRotation
            // passes on only x and y.
            _targetCameraParentRotation.x =targetRotation.x;
            _targetCameraParentRotation.y =targetRotation.y;
            
            // The camera's local z goes to 0, removing its offset along the parent's z at the
            // waypoint.
            _targetSimulationCameraPositionZ = 0f;

            _lerpDuration = 0f;
            _currentLerpValue = 0f;
            _enableCameraMovementForSelectedWaypoint = true;
            _enableCameraMovementForReset = false;
            // The previous waypoint object is shown again, and the new one is hidden while the
            // camera is at it.
            if (_currentWaypoint != null)
            {
                _currentWaypoint.SetActive(true);
            }
            _currentWaypoint = wayPointTransform.gameObject;
            _currentWaypoint.SetActive(false);
        }

        private Camera simulationCameraComponent;

        public void ResetToSiteView()
        {
            _lerpDuration = 0f;
            _currentLerpValue = 0f;
            // The site-view field of view is applied at once, while the waypoint one is set only
            // when a waypoint transition finishes.
            simulationCameraComponent.fieldOfView = sitePlannerFOV;

            _currentCameraParentPosition = _cameraParent.position;
            _currentCameraParentRotation = _cameraParent.eulerAngles;
            var localPosition = _simulationCamera.localPosition;
            _currentSimulationCameraPositionZ = localPosition.z;

            _targetCameraParentPosition = _originalPositionCameraParent;
            _targetCameraParentRotation = _originalRotationCameraParent;
            
            // Euler angles read as 0..360. A pitch of 350 (that is, -10) heading to a saved 20
            // would sweep 330 degrees backwards, so the target becomes 380 and the sweep is 30.
            if (_cameraParent.eulerAngles.x >= 180f && _cameraParent.eulerAngles.x <= 360f)
            {
                _targetCameraParentRotation.x += 360f;
            }

            _targetSimulationCameraPositionZ = _originalLocalPositionMainCameraZ;

            _enableCameraMovementForSelectedWaypoint = false;
            _enableCameraMovementForReset = true;
            // Cleared immediately, so joystick input stops and back presses are ignored during the
            // return.
            isCameraAtWaypoint = false;
            _virtualJoystick.Hide();
        }

        private void Update()
        {
            if (_arSimulationService.CurrentARMode)
            {
                return;
            }

            // DoMovement also runs during a waypoint-to-waypoint transition, since this flag stays
            // true then.
            if (isCameraAtWaypoint)
            {
                DoMovement();
            }

            if (_enableCameraMovementForSelectedWaypoint)
            {
                MoveCameraToSelectedWaypoint();
                // Returning here keeps the two transitions from running in the same frame.
                return;
            }

            if (_enableCameraMovementForReset)
            {
                ResetCameraTransforms();
            }
        }

        private void HandleSecondaryNavigationBackButtonPress()
        {
            if (isCameraAtWaypoint)
            {
                ResetToSiteView();
            }
        }

        private void DoMovement()
        {
            if (_virtualJoystick.OnJoystickDrag)
            {
                // Copying position and yaw only keeps forward and right horizontal; a joystick
                // Direction of (0, 1) moves along the level forward by deltaTime × speed.
                _cameraParentDirection.transform.localPosition = _cameraParent.localPosition;
                _cameraParentDirection.transform.localEulerAngles = new Vector3(0f, _cameraParent.localEulerAngles.y, 0f);

                _customCameraController.DoCameraMovementAtWaypoint(_virtualJoystick.Direction.y * _cameraParentDirection.transform.forward * Time.deltaTime * _waypointMovementSpeed,
                    _virtualJoystick.Direction.x * _cameraParentDirection.transform.right * Time.deltaTime * _waypointMovementSpeed);
            }
            else
            {
                  // Without a drag, the negated rotation speed is passed on every frame.
                  _customCameraController.DoCameraRotationWhenAtWaypoint(_waypointRotationSpeed * -1);
            }
        }

        private void MoveCameraToSelectedWaypoint()
        {
            _lerpDuration += Time.deltaTime * _cameraTransitionSpeed;
            // Lerp between 0 and 1 returns the clock itself, clamped. At 0.25, a local z of -10
            // heading to 0 becomes -7.5.
            _currentLerpValue = Mathf.Clamp(Mathf.Lerp(_lerpMin, _lerpMax, _lerpDuration), _lerpMin, _lerpMax);

            UpdateCameraParentPosition(_currentCameraParentPosition, _targetCameraParentPosition);
            
            // Between waypoints, rotation is left alone, so the current heading is kept.
            if (!isCameraAtWaypoint)
            {
                UpdateCameraParentRotation(_currentCameraParentRotation, _targetCameraParentRotation);
            }
            
            UpdateMainCameraLocalPosition(_currentSimulationCameraPositionZ, _targetSimulationCameraPositionZ);

            // Reaching 1 shows the joystick, marks arrival and applies the waypoint field of view.
            if (_currentLerpValue >= _lerpMax)
            {
                _virtualJoystick.ShowView();
                _enableCameraMovementForSelectedWaypoint = false;
                isCameraAtWaypoint = true;
                simulationCameraComponent.fieldOfView = wayPointFOV_Win;
            }
        }

        private void ResetCameraTransforms()
        {
            _lerpDuration += Time.deltaTime * _cameraTransitionSpeed;
            _currentLerpValue = Mathf.Clamp(Mathf.Lerp(_lerpMin, _lerpMax, _lerpDuration), _lerpMin, _lerpMax);

            UpdateCameraParentPosition(_currentCameraParentPosition, _targetCameraParentPosition);
            // Unlike the waypoint transition, the return always interpolates rotation.
            UpdateCameraParentRotation(_currentCameraParentRotation, _targetCameraParentRotation);
            UpdateMainCameraLocalPosition(_currentSimulationCameraPositionZ, _targetSimulationCameraPositionZ);

            // On completion, the last waypoint object is shown again and forgotten.
            if (_currentLerpValue >= _lerpMax)
            {
                if (_currentWaypoint != null)
                {
                    _currentWaypoint.SetActive(true);
                }
                _enableCameraMovementForReset = false;
                _currentWaypoint = null;
            }
        }

        private float MapLerpValue(float x, float in_min, float in_max, float out_min, float out_max)
        {
            // Linear remap of x from [in_min, in_max] to [out_min, out_max]. Callers pass 0 and 1,
            // so the result is current + x·(target − current).
            return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
        }

        private void SaveCameraTransforms()
        {
            
            // World position, Euler angles and camera local z are copied as values.
            _originalPositionCameraParent = new Vector3(_cameraParent.position.x, _cameraParent.position.y, _cameraParent.position.z);
            _originalRotationCameraParent = new Vector3(_cameraParent.eulerAngles.x, _cameraParent.eulerAngles.y, _cameraParent.eulerAngles.z);

            _originalLocalPositionMainCameraZ = _simulationCamera.localPosition.z;
        }

        private void UpdateCameraParentPosition(Vector3 currentValue, Vector3 targetValue)
        {
            _cameraParent.position = GetMappedLerpValue(currentValue, targetValue);
        }

        private void UpdateCameraParentRotation(Vector3 currentValue, Vector3 targetValue)
        {
            var mappedLerpValue = GetMappedLerpValue(currentValue, targetValue);
            // Only x and y go to CustomCameraController.
            _customCameraController.UpdateCameraParentRotation(new Vector2(mappedLerpValue.x, mappedLerpValue.y));
        }

        private void UpdateMainCameraLocalPosition(float currentValue, float targetValue)
        {
            var localPosition = _simulationCamera.localPosition;
            _simulationCamera.localPosition = new Vector3(localPosition.x, localPosition.y, MapLerpValue(_currentLerpValue, _lerpMin, _lerpMax, currentValue, targetValue));
        }

        private Vector3 GetMappedLerpValue(Vector3 currentValue, Vector3 targetValue)
        {
            Vector3 mappedLerpValue;

            mappedLerpValue.x = MapLerpValue(_currentLerpValue, _lerpMin, _lerpMax, currentValue.x, targetValue.x);
            mappedLerpValue.y = MapLerpValue(_currentLerpValue, _lerpMin, _lerpMax, currentValue.y, targetValue.y);
            mappedLerpValue.z = MapLerpValue(_currentLerpValue, _lerpMin, _lerpMax, currentValue.z, targetValue.z);

            return mappedLerpValue;
        }
    }
}
