/*
 * Drives a Cinemachine FreeLook camera around a model. SetOrbitValues sizes the three orbits from
 * the model bounds and targets the model parent. Update then plays an intro that zooms out and
 * swings the horizontal axis to a fixed angle. After the intro, a left drag rotates, a right drag
 * pans the model root, and the scroll axis picks the zoom. Nothing runs until SetSiteScreenLoaded
 * is called, and the intro waits for SetOrbitValues. LeanTouch finger events only record whether a
 * finger is down.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Lean.Touch;
using UnityEngine;

namespace Zallabex.TrainingApp.CameraController
{
    [RequireComponent(typeof(CinemachineFreeLook))]
    public sealed class FreeLookCamController : MonoBehaviour
    {
        [SerializeField]
        private string xAxis = "Mouse X";

        [SerializeField]
        private string yAxis = "Mouse Y";

        [SerializeField] [Range(0.001f, 2f)]
        private float modelRotationSpeed = 0.005f;

        [SerializeField] [Range(0.1f, 10f)]
        private float orbitScalingFactor = 1;

        [SerializeField] [Range(0.05f, 10f)]
        private float minScale = 1;

        [SerializeField] [Range(1f, 20f)]
        private float maxScale = 10;

        [SerializeField] [Range(0.001f, 0.1f)]
        private float InputMultiplier = 0.001f;


        [SerializeField]
        private Camera cameraBrain = null;

        [SerializeField]
        private GameObject modelRoot = null;

        /// <summary>
        /// Range-locked scroll-wheel axis in 0..1; its value picks the zoom factor between minScale
        /// and maxScale.
        /// </summary>
        [AxisStateProperty]
        private AxisState _zAxis = new AxisState(0, 1, false, true, 50f, 0.1f, 0.1f, "Mouse ScrollWheel", true);

        /// <summary>
        /// Unscaled copy of the orbits, so every scale multiplies the base height and radius
        /// instead of compounding earlier scaling.
        /// </summary>
        private CinemachineFreeLook.Orbit[] _freeLookOrbits = Array.Empty<CinemachineFreeLook.Orbit>();
        private CinemachineFreeLook    _freeLook        = null;
        private bool                   _isOrbitsSet     = false;
        private bool                   _isFingerOnScreen;
        private int                    fingerCount;
        private bool                   isInitialized = false;
        private bool                   _siteScreenLoaded = false;
        private float                  _zoomOutAnimationValue = 1;
        private float                  _rotateAnimationValue = 1;
        private float                  _zoomOutAnimationTime = 0f;
        private float                  _rotateOnLoadTime = 0f;
       
        private bool IsZoomOnLoadingDone = false;
        private bool IsRotateOnLoadingDone = false;

        /// <summary>
        /// Horizontal-axis angles for the intro swing: from 90 up to 179.9, then a jump to -180,
        /// then on to the spawn angle -145.
        /// </summary>
        private const int   _freelookCameraSpawnValue       = -145;
        private const float _freelookCameraPositiveMaxValue = 179.9f;
        private const float _freelookCameraPositiveMinValue = 90f;
        private const float _freelookCameraCenterValue = -180f;
        
        private const float RotationSpeedFactorInitial = 0.9f;
        private const float RotationSpeedFactorFinal = 0.8f;

        private void OnEnable()
        {
            // These assignments replace any inspector values each time the component is enabled.
            modelRotationSpeed = 2f;
            orbitScalingFactor = 10f;
            minScale = 0.05f;
            maxScale = 1.5f;
            InputMultiplier = 0.01f;
            
            LeanTouch.OnGesture    += HandleGesture;
            LeanTouch.OnFingerUp   += HandleFingerUp;
            LeanTouch.OnFingerDown += HandleFingerDown;
        }

        private void OnDisable()
        {
            LeanTouch.OnGesture    -= HandleGesture;
            LeanTouch.OnFingerUp   -= HandleFingerUp;
            LeanTouch.OnFingerDown -= HandleFingerDown;
        }

        private void Start()
        {
            // The base copy is still empty here, so this loop runs zero times; scaling only takes
            // effect once Update has copied the orbits.
            OnScale(1f);

            _zoomOutAnimationTime = 0f;
            _rotateOnLoadTime = 0f;
            _freeLook.m_XAxis.Value = _freelookCameraPositiveMinValue;
        }


        private void HandleFingerUp(LeanFinger finger)
        {
            _isFingerOnScreen = false;
        }

        private void HandleFingerDown(LeanFinger finger)
        {
            _isFingerOnScreen = true;
        }

        private void HandleGesture(List<LeanFinger> fingers)
        {
        }

        private void OnScale(float scale)
        {
            // Scales each orbit's base height and radius; a scale of 0.5 turns a base radius of 30
            // into 15.
            for (int i = 0; i < Mathf.Min(_freeLookOrbits.Length, _freeLook.m_Orbits.Length); ++i)
            {
                _freeLook.m_Orbits[i].m_Height = _freeLookOrbits[i].m_Height * scale;
                _freeLook.m_Orbits[i].m_Radius = _freeLookOrbits[i].m_Radius * scale;
            }
        }

        private void OnPan(Vector2 panVector)
        {
            // Moves the model, not the camera, along the camera's up and right. With
            // InputMultiplier 0.01 and the ×15 from Update, one axis unit moves 0.15 units per
            // frame.
            modelRoot.transform.position +=
                cameraBrain.transform.up * InputMultiplier * panVector.y +
                cameraBrain.transform.right * InputMultiplier * panVector.x;
        }
        
        public void SetSiteScreenLoaded()
        {
            _siteScreenLoaded = true;
        }

        private void OnRotate(Vector2 rotateVector)
        {
            // Negates the drag and scales it by modelRotationSpeed (2 after OnEnable), then writes
            // it straight into Cinemachine's axis input.
            _freeLook.m_XAxis.m_InputAxisValue = -rotateVector.x * modelRotationSpeed;
            _freeLook.m_YAxis.m_InputAxisValue = -rotateVector.y * modelRotationSpeed;
        }

        private void Awake()
        {
            _freeLook = GetComponent<CinemachineFreeLook>();
            if (_freeLook == null)
            {
                enabled = false;
                return;
            }

            // Clearing the input names stops Cinemachine reading Unity input itself, leaving
            // OnRotate as the only source of axis input.
            _freeLook.m_XAxis.m_InputAxisName = "";
            _freeLook.m_YAxis.m_InputAxisName = "";


        }
        
        private void Update()
        {
            if (_siteScreenLoaded)
            {
                if (isInitialized)
                {
                    if (Input.GetMouseButton(0))
                        OnRotate(new Vector2(Input.GetAxis(xAxis),
                            Input.GetAxis(yAxis)));
                    else if (Input.GetMouseButton(1))
                        OnPan(new Vector2(Input.GetAxis(xAxis) * 15f,
                            Input.GetAxis(yAxis) * 15f));
                    else
                        OnRotate(Vector2.zero);

                    // When no LeanTouch finger is reported down, rotation input is zeroed,
                    // whatever the mouse branch above set.
                    if (_isFingerOnScreen == false)
                    {
                        OnRotate(Vector2.zero);
                    }
                }
                // Until SetOrbitValues has run there is nothing to scale, so the intro and zoom
                // are skipped.
                if (!_isOrbitsSet)
                    return;

                // The copy is taken only when the lengths differ. That happens on the first frame
                // after SetOrbitValues, before any scaling has touched the orbits.
                if (_freeLookOrbits.Length != _freeLook.m_Orbits.Length)
                {
                    _freeLookOrbits = new CinemachineFreeLook.Orbit[_freeLook.m_Orbits.Length];
                    Array.Copy(_freeLook.m_Orbits, _freeLookOrbits, _freeLook.m_Orbits.Length);
                }

                _zAxis.Update(Time.deltaTime);
                if (!isInitialized)
                {
                    if (!IsZoomOnLoadingDone)
                    {
                        // Time advances at a third of real time, so a full sweep from maxScale 1.5
                        // to minScale 0.05 takes 3 s.
                        _zoomOutAnimationTime += (Time.deltaTime)/3f;
                        _zoomOutAnimationValue = Mathf.Lerp(maxScale, minScale, _zoomOutAnimationTime);
                        OnScale(_zoomOutAnimationValue);
                    
                        // The zoom-out stops at the scroll-selected zoom. With _zAxis at 0.5 the
                        // target is 0.775, which is reached after 1.5 s.
                        if (_zoomOutAnimationValue <= Mathf.Lerp(minScale, maxScale, _zAxis.Value))
                        {
                            IsZoomOnLoadingDone = true;
                        }
                    }

                    if (!IsRotateOnLoadingDone)
                    {
                        // The swing ends on exact equality; the negative branch's Lerp returns
                        // exactly -145 once its time reaches 1.
                        if (_freeLook.m_XAxis.Value != _freelookCameraSpawnValue)
                        {
                            _rotateOnLoadTime += (Time.deltaTime);
                            if (Mathf.Sign(_freeLook.m_XAxis.Value) == 1f)
                            {
                                if (_freeLook.m_XAxis.Value >= _freelookCameraPositiveMinValue &&
                                    _freeLook.m_XAxis.Value < _freelookCameraPositiveMaxValue)
                                {
                                    // _rotateOnLoadTime counts seconds here, so the swing from 90
                                    // to 179.9 takes about one second.
                                    _freeLook.m_XAxis.Value = Mathf.Clamp(Mathf.Lerp(_freelookCameraPositiveMinValue,
                                        _freelookCameraPositiveMaxValue, _rotateOnLoadTime), _freelookCameraPositiveMinValue, _freelookCameraPositiveMaxValue);
                                }
                                else
                                {
                                    // Past the positive range, the angle jumps to -180 and the
                                    // timer restarts from a small value, continuing the swing in
                                    // the negative range.
                                    _freeLook.m_XAxis.Value = _freelookCameraCenterValue;
                                    _rotateOnLoadTime = Time.deltaTime * RotationSpeedFactorInitial;
                                
                                }
                            }
                            else
                            {
                                // This adds to the per-frame increment above, about 1.8 ×
                                // deltaTime per frame in total, so going from -180 to -145 takes
                                // roughly 0.55 s.
                                _rotateOnLoadTime += (Time.deltaTime) * RotationSpeedFactorFinal;
                                _freeLook.m_XAxis.Value = Mathf.Clamp(Mathf.Lerp(_freelookCameraCenterValue, _freelookCameraSpawnValue,
                                    _rotateOnLoadTime), _freelookCameraCenterValue, _freelookCameraSpawnValue);
                            }
                        }
                        else
                        {
                            IsRotateOnLoadingDone = true;
                        }
                    }
                
                
                
              
            
                    if (IsZoomOnLoadingDone && IsRotateOnLoadingDone)
                    {
                        isInitialized = true;
                    }
                }

                if (isInitialized)
                   OnScale(Mathf.Lerp(minScale, maxScale, _zAxis.Value));
                
            }
        }

        public void SetOrbitValues(Bounds bounds, Transform modelParent)
        {
            _freeLook.LookAt   = modelParent;
            _freeLook.Follow   = modelParent;
            // Half the largest bounds extent; bounds of 4×2×6 give 3.
            var maxModelSize   = Mathf.Max(new[] {
                bounds.max.x - bounds.min.x,
                bounds.max.y - bounds.min.y,
                bounds.max.z - bounds.min.z
            }) / 2f;

            // With size 3 and factor 10: the top orbit has height 28.5 and radius 30·cos 71.8° ≈
            // 9.4; the middle has height 15 and radius ≈ 26; the bottom has height 0 and radius
            // 30.
            _freeLook.m_Orbits[0].m_Height = maxModelSize * orbitScalingFactor * 0.95f;
            _freeLook.m_Orbits[0].m_Radius = maxModelSize * orbitScalingFactor * Mathf.Cos(71.8f * Mathf.Deg2Rad);

            _freeLook.m_Orbits[1].m_Height = maxModelSize * orbitScalingFactor * 0.5f;
            _freeLook.m_Orbits[1].m_Radius = maxModelSize * orbitScalingFactor * Mathf.Cos(30f * Mathf.Deg2Rad);

            _freeLook.m_Orbits[2].m_Height = 0;
            _freeLook.m_Orbits[2].m_Radius = maxModelSize * orbitScalingFactor;

            // Lets Update start the intro and capture these orbits as the unscaled base.
            _isOrbitsSet = true;
        }

        /// <summary>
        /// Returns true when any UI raycaster of EventSystem.current hits at the current mouse
        /// position.
        /// </summary>
        public static bool IsPointerOverUI()
        {
            var eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
            {
                position  = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
            };
            var results = new List<UnityEngine.EventSystems.RaycastResult>();
 
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }
}
