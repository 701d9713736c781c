/*
 * Moves a Cinemachine tracked-dolly virtual camera from mouse or touch drags. Horizontal drags
 * slide the camera along its path, and vertical drags raise or lower the whole path. Awake checks
 * the dolly body and forces distance units, and Start reads the path length and starting position.
 * Every Update reads input into _position and _height, then clamps both and writes them back. A
 * drag may only begin inside the allowed screen area, and it moves nothing until it passes a
 * relative dead range.
 */
using Cinemachine;
using Zallabex.TrainingApp.UI;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zallabex.TrainingApp.CameraController
{
    [RequireComponent(typeof(CinemachineVirtualCamera))]
    public sealed class DollyCamTouchController : MonoBehaviour
    {
       
        /// <summary>
        /// Normalized screen area where drags may begin; it covers the full screen until
        /// UpdateInteraction replaces it.
        /// </summary>
        private Rect _viewPortRect = new(0f, 0f, 1f, 1f);

        /// <summary>
        /// These four margins are fractions of screen size where a drag may not begin, checked in
        /// IsValidTouchPosition.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float bottomTouchRestriction;
        [Header("Touch settings")]
        [SerializeField]
        [Range(0f, 1f)]
        private float leftTouchRestriction;
        [SerializeField]
        [Range(0f, 1f)]
        private float rightTouchRestriction;
        [SerializeField]
        [Range(0f, 1f)]
        private float topTouchRestriction;
        

        [Header("Horizontal Movement Setting")]
        [SerializeField]
        private float horizontalSpeed = 30f;

        /// <summary>
        /// Fraction of screen width a drag must cover before movement starts; 0.05 on a 1000 px
        /// wide screen means 50 px.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float horizontalRelativeDeadRange;

        [Header("Vertical Movement Setting")]
        [SerializeField]
        private float verticalSpeed = 10f;

        [SerializeField]
        [Range(0f, 1f)]
        private float verticalRelativeDeadRange;

        [SerializeField] 
        private float maxYValue = 1.5f;

        [SerializeField]
        private float minYValue = 1f;
       
        
        private Cinemachine.CinemachineTrackedDolly _dolly;

        private float _height;
        private bool _isTouched;
        private Vector2 _lastTouchPos;
        private bool _overcomeDeadRange;
        private float _pathLength;
        private float _position;
        private Vector2 _startTouchPos;
        private CinemachineVirtualCamera _virtualCamera;

        private void Awake()
        {
            // Subscribed before the dolly check, so it stays subscribed even when the component
            // disables itself below; OnDestroy removes it.
            ViewPortPanelFitter.UpdateInteraction += UpdateInteraction;
            
            _virtualCamera = GetComponent<CinemachineVirtualCamera>();
            _dolly = _virtualCamera.GetCinemachineComponent<CinemachineTrackedDolly>();

            if (_dolly == null)
            {
                enabled = false;
                Debug.LogError("The virtual camera body is not set to tracked dolly");
                return;
            }

            // Height is tracked as the path's own y, so vertical drags move the whole path rather
            // than the camera's offset on it.
            _height = _dolly.m_Path.transform.position.y;

            // Distance units put _position on the same scale as PathLength, which
            // UpdateDollyPosition clamps against.
            if (_dolly.m_PositionUnits != CinemachinePathBase.PositionUnits.Distance)
            {
                Debug.LogWarning(
                    $"Dolly path units was not set to {CinemachinePathBase.PositionUnits.Distance}! It was automatically adjusted.");
                _dolly.m_PositionUnits = CinemachinePathBase.PositionUnits.Distance;
            }
        }

        private void UpdateInteraction([NotNull] Camera arg1, Rect arg2)
        {
            // Only a camera tagged SIMULATION narrows the touch area; its rect becomes the allowed
            // normalized region and the bottom margin is dropped.
            if (arg1.CompareTag("SIMULATION"))
            {   
                _viewPortRect = arg2;
                bottomTouchRestriction = 0f;
            }
        }

        private void Start()
        {
            _pathLength = _dolly.m_Path.PathLength;
            _position = _dolly.m_PathPosition;
        }

        private void Update()
        {
            ReadTouchInput();
            UpdateDollyPosition();
            UpdateHeight();
        }

        private void OnDestroy()
        {
            ViewPortPanelFitter.UpdateInteraction -= UpdateInteraction;
        }

        private void ReadTouchInput()
        {
            var touchPosition = Input.mousePosition;
            
            if (Input.GetMouseButton(0))
            {
                if (_isTouched)
                {
                    // The dead-range test uses the total drag from the press point up to the
                    // previous frame. Once either axis passes it, both axes move freely until
                    // release.
                    var touchDeltaPosition = _lastTouchPos - _startTouchPos;
                    if ((_overcomeDeadRange ||
                         Mathf.Abs(touchDeltaPosition.x) / Screen.width >= horizontalRelativeDeadRange)) 
                    {
                        // Per-frame delta as a fraction of screen width: dragging left 100 px on a
                        // 1000 px screen adds 0.1 × 30 = 3 distance units.
                        var horizontalTouchDelta = (_lastTouchPos.x - touchPosition.x) / Screen.width;
                        _position += horizontalTouchDelta * horizontalSpeed;
                        _overcomeDeadRange = true;
                    }

                    if ((_overcomeDeadRange || Mathf.Abs(touchDeltaPosition.y) / Screen.height >= verticalRelativeDeadRange))
                    {
                        // Dragging down raises _height: 100 px on a 1000 px tall screen adds 0.1 ×
                        // 10 = 1.
                        var verticalTouchDelta = (_lastTouchPos.y - touchPosition.y) / Screen.height;
                        _height += verticalTouchDelta * verticalSpeed;
                        _overcomeDeadRange = true;
                    }
                }
                else if (Input.GetMouseButtonDown(0) && IsValidTouchPosition(touchPosition))
                {
                    _isTouched = true;
                    _startTouchPos = touchPosition;
                }
            }
            else
            {
                _isTouched = false;
                _overcomeDeadRange = false;
            }

            // Updated every frame, pressed or not, so the first delta of a drag is measured from
            // the press frame.
            _lastTouchPos = touchPosition;
        }

        private bool IsValidTouchPosition(Vector2 position)
        {
            // When touches are present, only the first touch is checked: it must be in its Began
            // phase and not over UI. Otherwise the mouse pointer is checked against UI.
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase != TouchPhase.Began ||
                    EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    return false;
                }
            }
            else if (EventSystem.current.IsPointerOverGameObject())
            {
                return false;
            }
            
            // The pixel position is scaled to 0..1, then tested against the viewport rect and the
            // four margins. With a bottom margin of 0.1, a press at y 50 on a 1000 px tall screen
            // (0.05) is rejected.
            var normalizedPosition = position;
            normalizedPosition.x /= Screen.width;
            normalizedPosition.y /= Screen.height;
            
            var viewport = _viewPortRect;

            if (normalizedPosition.x < viewport.xMin || normalizedPosition.x > viewport.xMax)
            {
                return false;
            }

            if (normalizedPosition.y < viewport.yMin || normalizedPosition.y > viewport.yMax)
            {
                return false;
            }
            
            
            if (normalizedPosition.y < bottomTouchRestriction)
            {
                return false;
            }

            if (normalizedPosition.y > 1f - topTouchRestriction)
            {
                return false;
            }

            if (normalizedPosition.x < leftTouchRestriction)
            {
                return false;
            }

            return normalizedPosition.x <= 1f - rightTouchRestriction;
        }

        private void UpdateHeight()
        {
            _height = Mathf.Clamp(_height, minYValue, maxYValue);
            var pathTransform = _dolly.m_Path.transform;
            var pathTransformPosition = pathTransform.position;
            pathTransformPosition.y = _height;
            pathTransform.position = pathTransformPosition;
        }

        private void UpdateDollyPosition()
        {
            if (_dolly.m_Path.Looped)
            {
                // C# remainder keeps the sign, so with a path length of 20, a position of 25
                // becomes 5 and -25 becomes -5.
                _position %= _pathLength;
            }
            else
            {
                _position = Mathf.Clamp(_position, 0f, _pathLength);
            }

            _dolly.m_PathPosition = _position;
        }
    }
}
