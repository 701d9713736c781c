/*
 * Drives a two-level orbit camera over a loaded site model. A parent transform holds the pivot
 * position and rotation, and the child camera moves only along its local z axis to zoom. Setters
 * supply the site size, bounds and pivot point. SiteModelLoaded then derives the zoom limits,
 * places the rig and starts a two-second intro that swings yaw from -90 to 20 degrees and pulls
 * the camera from twice the far limit in to the far limit. After that, Update reads
 * InputController deltas each frame and applies rotation, pan and zoom. It skips this when AR mode
 * is on, the camera is at a waypoint, or the pointer is over UI or outside the simulation area.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.SitePlanner;

namespace Zallabex.TrainingApp.SiteplannerCustomCamera
{
    public class CustomCameraController : MonoBehaviour
    {
        #region SERIALIZED_FIELDS

        [SerializeField, Space(5f), Header("Simulation Camera"), Required]
        private Transform _cameraParent;

        [SerializeField, Required] private Transform _simulationCamera;
        #endregion

        #region DEPENDENCYINJECTION
        private bool isSiteModeLoaded;
        /// <summary>
        /// World position of the model centre, captured by SetSpawnPointForCameraParent. The pivot
        /// is placed half the model height below it.
        /// </summary>
        private Vector3 _cameraParentSpawnPosition;
        #endregion
        #region CONSTANTS
        /// <summary>
        /// Divisor for the start distance: a site whose longer side is 10 units gives a camera z of
        /// about -17.54.
        /// </summary>
        private const float _cameraDistanceFactor = 0.57f;
        #endregion

        #region PRIVATE_MEMBERS
        private float farZoomLimit;
        private float nearZoomLimit;
        /// <summary>
        /// The intro zoom runs from twice farZoomLimit to farZoomLimit, both negative local z
        /// values.
        /// </summary>
        private float _simulationCameraAutoAnimationZoomInitialValue;
        private float _simulationCameraAutoAnimationZoomTargetValue;

        private float _currentLerpValue;
        private float _lerpDuration;
        private bool isInitialAnimationCompleted;
        private const float _lerpMin = 0f;
        private const float _lerpMax = 1f;
        /// <summary>
        /// Current local z of the camera. It is set by the intro animation and afterwards changed
        /// by HandleZoom, which clamps it between farZoomLimit and nearZoomLimit.
        /// </summary>
        private float _simulationCameraValueDuringInitialAnimation;
        private const int _cameraParentTargetValueForInitialAnimation = 20;
        private const float _cameraParentInitialValueForInitialAnimation = -90f;
        private const float _cameraParentInitialRotationValueXAxis = 45f;
        /// <summary>
        /// Pitch in x and yaw in y, in degrees. It is refreshed from the parent's eulerAngles after
        /// every write, so later additions start from Unity's 0 to 360 form.
        /// </summary>
        private Vector2 _currentCameraParentRotation;
        /// <summary>
        /// Multiplies Time.deltaTime in HandleZoom, giving a factor of about 1.67 per frame at 60
        /// fps.
        /// </summary>
        private const int _deltaTimeScaleFactor = 100;
        private Bounds _siteModelBounds;
        private const float _initialAnimationSpeed = 0.5f; //The complete inital animation will last for 2 sec.
        
        /// <summary>
        /// Free-orbit pitch is held between 5 and 80 degrees in HandleRotation.
        /// </summary>
        private const int _maxCameraParentRotationForXAxis = 80;
        private const int _minCameraParentRotationForXAxis = 5;
        private const int _maxCameraParentRotationAlongAnAxis = 360;
        private InputController _inputController;
        
        private SitePlannerSiteSimulationArea _sitePlannerSiteSimulationArea;
        
        #region Speed Factors
        [Header("Speed factors")] [SerializeField, Required]
        private float _rotationSpeed = 5f;

        [SerializeField] [Required] private float _zoomSpeed = 10f;

        [SerializeField] [Required] private float _panSpeed = 1f;

        [Header("Override factors for iOS")] [SerializeField] [Required]
        private float _iosRotationSpeed = 0.7f;

        [SerializeField] [Required] private float _iosZoomSpeed = 0.008f;

        [SerializeField] [Required] private float _iosPanSpeed = 1f;

        #endregion Speed Factors

        /// <summary>
        /// Scale from 0.1 to 1 applied to pan speed. It starts at 1 and is recalculated only on
        /// frames that have a zoom delta.
        /// </summary>
        private float _zoomFactor = 1f;
        private SiteplannerWaypointController _sitePlannerWaypointController;
        private IARSimulationService _arSimulationService;

        #endregion
        
        #region constants

        /// <summary>
        /// Waypoint pitch window: angles between 60 and 300 degrees are rejected in
        /// DoCameraRotationWhenAtWaypoint.
        /// </summary>
        private const float _waypointCameraRotationMaxXAxis = 60f;

        /// <summary>
        /// Zoom limits as multiples of the start distance: a start z of -17.54 gives a near limit
        /// of -3.51 and a far limit of -35.09.
        /// </summary>
        private const float nearZoomFactor = 0.2f;
        private const float farZoomFactor = 2f;
        #endregion
        
        private Vector2 _siteSize;

        #region Dependency Injection
        /// <summary>
        /// Called by Zenject. Every dependency is required, and a null throws
        /// ArgumentNullException.
        /// </summary>
        [Inject]
        private void Setup([NotNull]  InputController inputController,[NotNull]  SitePlannerSiteSimulationArea sitePlannerSiteSimulationArea, [NotNull] SiteplannerWaypointController sitePlannerWaypointController, [NotNull] IARSimulationService arSimulationService)
        {
            _inputController = inputController ?? throw new ArgumentNullException(nameof(inputController));
            _sitePlannerSiteSimulationArea = sitePlannerSiteSimulationArea ?? throw new ArgumentNullException(nameof(sitePlannerSiteSimulationArea));
            _sitePlannerWaypointController = sitePlannerWaypointController ?? throw new ArgumentNullException(nameof(sitePlannerWaypointController));
            _arSimulationService = arSimulationService ?? throw new ArgumentNullException(nameof(arSimulationService));
        }

        #endregion

        #region Initial Values setup
        /// <summary>
        /// SetModelSize, SetModelBounds and SetSpawnPointForCameraParent must run first, since the
        /// steps below read their values. Setting the loaded flag last lets Update start the intro
        /// on the next frame.
        /// </summary>
        public void SiteModelLoaded()
        {
            SetInitialValueForSimulationCameraPosition();
            SetInitialValueForCameraParentPosition();
            SetInitialValueForCameraParentRotation();
            SetInitialAnimationValues();
            isSiteModeLoaded = true;
        }

        public void SetModelBounds(Bounds siteBounds)
        {
            _siteModelBounds = siteBounds;
        }
        
        public void SetModelSize(Vector2 siteSize)
        {
            this._siteSize = siteSize;
        }

        public void SetSpawnPointForCameraParent(Transform modelCenter)
        {
            _cameraParentSpawnPosition = modelCenter.position;
        }

        private void SetInitialAnimationValues()
        {
            _currentLerpValue = 0f;
            isInitialAnimationCompleted = false;
            _lerpDuration = 0f;
        }
        private void SetInitialValueForSimulationCameraPosition()
        {
            // The longer side of the site sets the distance: a 10 by 6 site gives 10 and a z of
            // -10 / 0.57 ≈ -17.54.
            float maxValue = _siteSize.x > _siteSize.y ? _siteSize.x : _siteSize.y;
            float _cameraNegativeDistance = -maxValue / _cameraDistanceFactor;
            // The intro's first frame replaces this z with a value near twice the far limit.
            _simulationCamera.localPosition = new Vector3(0f, 0f, _cameraNegativeDistance);

            //Calc for near and farZoom limit
            nearZoomLimit = _cameraNegativeDistance * nearZoomFactor;
            farZoomLimit = _cameraNegativeDistance * farZoomFactor;
            // Example: a far limit of -35.09 gives an intro that starts at -70.18 and ends at
            // -35.09.
            _simulationCameraAutoAnimationZoomInitialValue = farZoomLimit * 2;
            _simulationCameraAutoAnimationZoomTargetValue = farZoomLimit;
        }

        private void SetInitialValueForCameraParentPosition()
        {
            // Lowers the pivot by half the model height below the spawn point.
            _cameraParent.position = _cameraParentSpawnPosition - new Vector3(0f, _siteModelBounds.size.y / 2f, 0f);
        }

        private void SetInitialValueForCameraParentRotation()
        {
            // Starts at 45° pitch and -90° yaw. Reading eulerAngles back gives Unity's normalised
            // form, so y is stored as 270 until the intro overwrites it.
            _cameraParent.rotation = Quaternion.Euler(new Vector3(_cameraParentInitialRotationValueXAxis, _cameraParentInitialValueForInitialAnimation, 0f));
            _currentCameraParentRotation.x = _cameraParent.eulerAngles.x;
            _currentCameraParentRotation.y =  _cameraParent.eulerAngles.y;
        }
        #endregion
        private void Update()
        {
            // Checks run in this order: AR mode, model loaded, intro animation, waypoint mode,
            // then pointer position. Any one of them stops input handling for the frame.
            if (_arSimulationService.CurrentARMode)
            {
                return;
            }
            if (!isSiteModeLoaded)
            {
                return;
            }
            if (!isInitialAnimationCompleted)
            {
                // User input is ignored until the intro finishes.
                DoInitialAnimation();
                return;
            }

            if (_sitePlannerWaypointController.isCameraAtWaypoint)
            {
                return;
            }
            
            if(!IsTouchOnSiteArea()){
                return;
            }
            
            if (_inputController.RotationXDelta != 0f || _inputController.RotationYDelta != 0f)
                HandleRotation();

            if (_inputController.PanXDelta != 0f || _inputController.PanYDelta != 0f)
                HandlePan();

            // The factor is measured from the camera z before this frame's zoom. With near -3.5,
            // far -35 and z -19.25 it is (19.25 - 3.5) / (35 - 3.5) = 0.5, and it never falls
            // below 0.1.
            if (_inputController.ZoomDelta != 0f)
            {
                //calc zoom factor according to nearZoomLimit & farZoomLimit
                _zoomFactor = Mathf.Clamp(  (Mathf.Abs(_simulationCameraValueDuringInitialAnimation) - Mathf.Abs(nearZoomLimit)) / (Mathf.Abs(farZoomLimit) - Mathf.Abs(nearZoomLimit)) , 0.1f, 1f);
                HandleZoom();
            }
        }

        /// <summary>
        /// Works like HandleRotation but with a caller-supplied speed and a 60° pitch window
        /// instead of a clamp. A frame outside the window is dropped whole, yaw included.
        /// </summary>
        public void DoCameraRotationWhenAtWaypoint(float rotationSpeed)
        {
            if (!IsTouchOnSiteArea())
            {
                return;
            }
            
            _currentCameraParentRotation.x = _cameraParent.eulerAngles.x;
            _currentCameraParentRotation.y = _cameraParent.eulerAngles.y;
            _currentCameraParentRotation.y +=  _inputController.RotationXDelta * rotationSpeed;
            _currentCameraParentRotation.x -= _inputController.RotationYDelta * rotationSpeed;

            _currentCameraParentRotation.x %= 360;
            _currentCameraParentRotation.y %= 360;

            float rotationValueToApply = _currentCameraParentRotation.x;
            // Update the angle from 360 to (-)180
            if (rotationValueToApply <= 360 && rotationValueToApply > _waypointCameraRotationMaxXAxis)
            {
                // Maps a pitch above 60 to its distance below 360: 350 becomes 10 and is accepted,
                // while 290 becomes 70 and is rejected.
                rotationValueToApply = 360 - rotationValueToApply;
            }
            if (Mathf.Abs(rotationValueToApply) >= 0 &&
                Mathf.Abs(rotationValueToApply) <= _waypointCameraRotationMaxXAxis)
            {
                UpdateCameraParentRotation(_currentCameraParentRotation);
            }
        }

        /// <summary>
        /// Both vectors are added unscaled to the parent's local position, so the caller sets how
        /// far each call moves.
        /// </summary>
        public void DoCameraMovementAtWaypoint(Vector3 forward, Vector3 right)
        {
            // Do panning using XY as per direction
            _cameraParent.localPosition += forward;
            _cameraParent.localPosition += right;
        }

        bool IsTouchOnSiteArea()
        {
            if (IsPointerOverUI())
            {
                return false;
            }
            
            // Returns true only when no UI element is under the pointer and the simulation area
            // accepts the pointer position.
            return _sitePlannerSiteSimulationArea.IsTouchPositionInsideSiteSimulationArea(_inputController.GetMousePosition());
        }
        private void DoInitialAnimation()
        {
            // At half speed per second the lerp reaches 1 after two seconds. The frame that
            // reaches it still applies the final zoom and yaw before the flag ends the intro.
            _lerpDuration += Time.deltaTime * _initialAnimationSpeed;
            _currentLerpValue =  Mathf.Clamp(Mathf.Lerp(_lerpMin, _lerpMax, _lerpDuration), _lerpMin, _lerpMax);
            if (_currentLerpValue >= 1)
            {
                isInitialAnimationCompleted = true;
            }
            DoInitialZoomAnimation();
            DoInitialRotationAnimation();
        }

        private void DoInitialZoomAnimation()
        {
            _simulationCameraValueDuringInitialAnimation =  MapValue(_currentLerpValue, 0f, 1f, _simulationCameraAutoAnimationZoomInitialValue, _simulationCameraAutoAnimationZoomTargetValue);
            UpdateSimulationCameraPosition(_simulationCameraValueDuringInitialAnimation);
        }
        
        private void DoInitialRotationAnimation()
        {
            _currentCameraParentRotation.y = MapValue(_currentLerpValue, 0f, 1f, _cameraParentInitialValueForInitialAnimation, _cameraParentTargetValueForInitialAnimation);
            UpdateCameraParentRotation(_currentCameraParentRotation);
        }

        /// <summary>
        /// Linear remap; with an input range of 0..1 it is a plain lerp, so 0.5 between -90 and 20
        /// gives -35.
        /// </summary>
        float MapValue(float x, float in_min, float in_max, float out_min, float out_max)
        {
            return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
        }
        
        #region User Input Based Movements
        private void HandleRotation()
        {
            // Reads the current angles first, so rotation applied by other methods carries into
            // this one.
            _currentCameraParentRotation.x = _cameraParent.eulerAngles.x;
            _currentCameraParentRotation.y = _cameraParent.eulerAngles.y;
            _currentCameraParentRotation.y +=  _inputController.RotationXDelta * _rotationSpeed;
            _currentCameraParentRotation.x -= _inputController.RotationYDelta * _rotationSpeed;

            _currentCameraParentRotation.x %= 360;
            _currentCameraParentRotation.y %= 360;

            // Example: a pitch of 10 with RotationYDelta 2 and speed 5 would become 0, and is
            // clamped to 5.
            _currentCameraParentRotation.x = Mathf.Clamp(_currentCameraParentRotation.x, _minCameraParentRotationForXAxis, _maxCameraParentRotationForXAxis);
            
            UpdateCameraParentRotation(_currentCameraParentRotation);
        }

        private void HandlePan()
        {
            // Moves against the drag along the parent's own axes. PanXDelta 0.2 at speed 1 with a
            // zoom factor of 0.5 shifts the pivot 0.1 units against parent.right.
            _cameraParent.position -= _cameraParent.right *  _inputController.PanXDelta * _panSpeed * _zoomFactor;
            _cameraParent.position -= _cameraParent.up * _inputController.PanYDelta * _panSpeed * _zoomFactor;
        }

        private void HandleZoom()
        {
            // A positive ZoomDelta raises z toward nearZoomLimit and brings the camera closer. At
            // 60 fps, a ZoomDelta of 0.1 with speed 10 moves about 1.67 units.
            _simulationCameraValueDuringInitialAnimation +=  _inputController.ZoomDelta * _zoomSpeed * (Time.deltaTime * _deltaTimeScaleFactor);
            // farZoomLimit is the more negative value, so it is the lower clamp bound.
            _simulationCameraValueDuringInitialAnimation = Mathf.Clamp(_simulationCameraValueDuringInitialAnimation, farZoomLimit, nearZoomLimit);
            UpdateSimulationCameraPosition(_simulationCameraValueDuringInitialAnimation);
        }
        #endregion
        
        #region Helper Methods
        public void UpdateCameraParentRotation(Vector2 rotationValue)
        {
            // Roll is always set to zero, and pitch is wrapped again with % 360 before it is
            // assigned.
            _cameraParent.eulerAngles  = new Vector3(rotationValue.x % 360, rotationValue.y, 0f);
            _currentCameraParentRotation.x = _cameraParent.eulerAngles.x;
            _currentCameraParentRotation.y = _cameraParent.eulerAngles.y;
        }

        private void UpdateSimulationCameraPosition(float value)
        {
            // Zoom changes only local z; x and y are kept.
            _simulationCamera.localPosition = new Vector3(_simulationCamera.localPosition.x, _simulationCamera.localPosition.y, value);
        }
        
        public Transform GetSimulationCameraTransform()
        {
            return _simulationCamera;
        }
        public Transform GetSimulationCameraParentTransform()
        {
            return _cameraParent;
        }

        /// <summary>
        /// Counts a hit from any raycaster registered with the current EventSystem at the mouse
        /// position, so it needs EventSystem.current to exist.
        /// </summary>
        public static bool IsPointerOverUI()
        {
            var eventDataCurrentPosition = new PointerEventData(EventSystem.current) 
                { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        #endregion
    }
}
