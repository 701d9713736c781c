/*
 * Turns mouse and touch input into per-frame zoom, rotation and pan deltas that other components
 * read through the public properties. Each frame, Update feeds the mouse wheel into
 * DoZoomMovement, left-drag axes into DoRotation and right-drag axes straight into the pan deltas.
 * A zoom or rotation value that passes its threshold is used as it comes, and a capped copy of it
 * is stored. Once input drops, the delta fades from that copy along _smoothResetCurve instead of
 * snapping to zero. A touch path maps one, two and three fingers to rotate, zoom and pan, and each
 * gesture is enabled only after a short delay.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.SiteplannerCustomCamera
{
    public class InputController : MonoBehaviour
    {
        #region Public properties and members

        /// <summary>
        /// Signed zoom amount for this frame. For a pinch it is positive when the fingers move
        /// closer. It keeps a fading value for a while after input stops.
        /// </summary>
        public float ZoomDelta { get; private set;  }
        public float RotationXDelta { get; private set; }
        
        public float RotationYDelta { get; private set; }
        
        /// <summary>
        /// Pan deltas are raw axis values with no easing. They are zero unless the right mouse
        /// button is held or a three-finger pan is active.
        /// </summary>
        public float PanXDelta { get; private set; }
        
        public float PanYDelta { get; private set; }

        #endregion
        
        #region private methods and members

        /// <summary>
        /// Not assigned in Start, so it keeps its default of zero and any nonzero zoom input passes
        /// the check in DoZoomMovement.
        /// </summary>
        private float ZoomThreshold { get; set; }
        private float RotationThreshold { get; set; }
        private Touch _touchPointOne;
        private Touch _touchPointTwo;
        private Vector2 _touchOnePreviousPosition;
        private Vector2 _touchTwoCurrentPosition;
        
        private float _previousTouchDistance;
        private float _currentTouchDistance;

        private float SmoothZoomDeltaValueMax { get; set; }
        
        private float SmoothRotationDeltaValueMax { get; set; }

        /// <summary>
        /// Its enum value equals the finger count of the gesture, which is how
        /// HandleScreenTouchInteractions detects a change in touch count.
        /// </summary>
        private InteractionType currentInteractionType;
        
        #endregion
        #region Testing method
        /// <summary>
        /// Member order matters: None, Rotate, Zoom and Pan cast to 0 to 3 and are compared with
        /// Input.touchCount.
        /// </summary>
        private enum InteractionType
        {
            None,
            Rotate,
            Zoom,
            Pan
        }

        #endregion
        #region SerializedFields
        /// <summary>
        /// Easing curve for the fade-out of zoom and rotation. It is sampled at the seconds since
        /// the last accepted input and clamped to 0..1, so a delta reaches zero only once the curve
        /// reaches zero or below.
        /// </summary>
        [SerializeField] private AnimationCurve _smoothResetCurve;

        #endregion

        #region MemberVariables
        /// <summary>
        /// Seconds since the last accepted input on each channel, reset to zero whenever a new
        /// value passes the threshold.
        /// </summary>
        private float _smoothZoomResetTimer;
        private float _smoothRotationForXAxisResetTimer;
        private float _smoothRotationForYAxisResetTimer;
        /// <summary>
        /// Last accepted value per channel, capped at the matching Smooth...Max magnitude and used
        /// as the starting amplitude of the fade.
        /// </summary>
        private float _lastZoomDeltaValue;
        private float _lastRotationInXAxisValue;
        private float _lastRotationInYAxisValue;
        /// <summary>
        /// Set while a two-finger zoom runs so that lifting one finger does not at once become a
        /// rotation.
        /// </summary>
        private bool isZooming;
        
        /// <summary>
        /// Each flag stays false until its delayed Invoke fires, 0.1 s after the finger count
        /// changes.
        /// </summary>
        private bool EnablePan;
        private bool EnableZoom;
        private bool EnableRotate;

        /// <summary>
        /// Reused between calls to GetTouchPoints and reallocated only when the touch count
        /// changes.
        /// </summary>
        private Vector2[] _touchPoints;
        private int _touchCount;
        #endregion

        #region MonoBehaviours

        private void Start()
        {
            ResetPan();
            // Cap on the stored zoom amplitude: a wheel delta of 5 starts its fade from 2, while a
            // delta of -0.5 starts from -0.5.
            SmoothZoomDeltaValueMax = 2f;
            // Rotation fades start from at most 0.03 in magnitude, below the 0.1 threshold. A 0.4
            // drag therefore falls to 0.03 or less on the first frame without input.
            SmoothRotationDeltaValueMax = 0.03f;
            // A rotation axis must reach at least 0.1 in magnitude to count as new input.
            RotationThreshold = 0.1f;
        }

        #region Update Call
        private void Update()
        {
            // Mouse input is read every frame. Rotation and zoom ease out because DoRotation and
            // DoZoomMovement receive zero when the button is up or the wheel is still.
            HandleMouseInteraction();
        }
        #endregion

        #region User Input Controls

        private void HandleMouseInteraction()
        {
            DoZoomMovement(Input.GetAxis("Mouse ScrollWheel"));
            // Axes are passed as zero while the left button is up, which sends DoRotation into its
            // fade branch rather than leaving the last drag value in place.
            DoRotation(Input.GetMouseButton(0) ? Input.GetAxis("Mouse X") : 0f,Input.GetMouseButton(0) ? Input.GetAxis("Mouse Y") : 0f);
            PanXDelta = Input.GetMouseButton(1) ? Input.GetAxis("Mouse X") : 0f;
            PanYDelta = Input.GetMouseButton(1) ? Input.GetAxis("Mouse Y") : 0f;
        }

        public Vector2 GetMousePosition()
        {
            return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        /// <summary>
        /// Returns the shared array, so a caller keeping the reference sees it overwritten on the
        /// next call. On a first call with no touches it returns null, because nothing has been
        /// allocated yet.
        /// </summary>
        public Vector2[] GetTouchPoints()
        {
            if (_touchCount != Input.touchCount)
            {
                _touchCount = Input.touchCount;
                _touchPoints = new Vector2[_touchCount];
            }
            for (int i = 0; i < _touchCount; i++)
            {
                _touchPoints[i] = Input.GetTouch(i).position;
            }
            return _touchPoints;
        }

        private void HandleScreenTouchInteractions()
        {
            //Here we will be checking for the number of touches [0,1,2,3].
            
            //Handle zoom when the interaction is not zooming.
            if (currentInteractionType != InteractionType.Zoom && ZoomDelta != 0)
            {
                // Zoom keeps fading in any gesture other than the two-finger zoom, including when
                // there is no touch at all.
                DoSmoothZoomReset();
            }

            //Handle rotation when the interaction is not rotating.
            if (currentInteractionType != InteractionType.Rotate)
            {
                // Each rotation axis fades on its own while the gesture is not a one-finger
                // rotate.
                if (RotationXDelta != 0)
                {
                    DoSmoothRotationResetForXAxis();
                }
                if (RotationYDelta != 0)
                {
                    DoSmoothRotationResetForYAxis();
                }
            }
            
            
            // A count above three matches no case, so the previous gesture type and flags stay as
            // they were.
            switch (Input.touchCount)
            {
                //Cases for resetting the plan when there are no inputs
                case 0:
                    // True only on the first frame after the count drops to zero from another
                    // gesture, since None casts to 0.
                    if (Input.touchCount != (int) currentInteractionType)
                    {
                        ResetPan();
                        currentInteractionType = InteractionType.None;
                        EnablePan = false;
                        EnableRotate = false;
                        EnableZoom = false;
                    }
                    break;
                
                //Cases where there is interaction with just one of the inputs
                case 1:
                    if (Input.touchCount != (int)currentInteractionType)
                    {
                        ResetPan();
                        currentInteractionType = InteractionType.Rotate;
                        EnablePan = false;
                        EnableRotate = false;
                        EnableZoom = false;
                        // Rotation output stays off for 0.1 s after the switch. A second finger
                        // landing within that time changes the type to Zoom, and then
                        // HandleTouchEventForRotation applies nothing even after the flag turns
                        // on.
                        Invoke(nameof(EnableRotateWithDelay), 0.1f);

                    }

                    // After a pinch, the remaining finger is ignored until every touch is in the
                    // Ended phase, so lifting one finger of a pinch does not turn the camera.
                    if (isZooming && !IsZoomEnded())
                    {
                        return;
                    }
                    isZooming = false;
                    HandleTouchEventForRotation();
                    break;
                
                
                //Cases where there is interaction with just two of the inputs
                case 2:
                    if (Input.touchCount != (int)currentInteractionType)
                    {
                        ResetPan();
                        currentInteractionType = InteractionType.Zoom;
                        EnablePan = false;
                        EnableRotate = false;
                        EnableZoom = false;
                        Invoke(nameof(EnableZoomWithDelay), 0.1f);

                    }
                    HandleTouchEventForZoom();
                    break;
                
                
                //Cases where there is interaction with just three of the inputs
                case 3:
                    if (Input.touchCount != (int)currentInteractionType)
                    {
                        ResetPan();
                        currentInteractionType = InteractionType.Pan;
                        EnablePan = false;
                        EnableRotate = false;
                        EnableZoom = false;
                        Invoke(nameof(EnablePanWithDelay), 0.1f);

                    }
                    HandleTouchEventForPan();
                    break;
            }
        }

        private void EnableZoomWithDelay()
        {
            EnableZoom = true;
        }
        private void EnableRotateWithDelay()
        {
            EnableRotate = true;
        }
        
        private void EnablePanWithDelay()
        {
            EnablePan = true;
        }
        
        /// <summary>
        /// Returns true only when every current touch is in the Ended phase, and also when there
        /// are no touches.
        /// </summary>
        private bool IsZoomEnded()
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase != TouchPhase.Ended)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Example: with a stored value of 2 and the curve at 0.5 after 0.2 s, ZoomDelta becomes 1.
        /// Once the curve is at or below zero, ZoomDelta becomes 0 and later calls do nothing.
        /// </summary>
        private void DoSmoothZoomReset()
        {
            if (ZoomDelta != 0)
            {
                _smoothZoomResetTimer += Time.deltaTime;
                ZoomDelta = _lastZoomDeltaValue * Mathf.Clamp(_smoothResetCurve.Evaluate(_smoothZoomResetTimer), 0f, 1f);
            }
        }
        
        private void DoSmoothRotationResetForXAxis()
        {
            if (RotationXDelta!= 0)
            {
                _smoothRotationForXAxisResetTimer += Time.deltaTime;
                RotationXDelta = _lastRotationInXAxisValue * Mathf.Clamp(_smoothResetCurve.Evaluate(_smoothRotationForXAxisResetTimer), 0f, 1f);
            }
        }
        
        private void DoSmoothRotationResetForYAxis()
        {
            if (RotationYDelta!= 0)
            {
                _smoothRotationForYAxisResetTimer += Time.deltaTime;
                RotationYDelta = _lastRotationInYAxisValue * Mathf.Clamp(_smoothResetCurve.Evaluate(_smoothRotationForYAxisResetTimer), 0f, 1f);
            }
        }

        #region Handling Touch Events

        private void HandleTouchEventForRotation()
        {
            if (currentInteractionType == InteractionType.Rotate)
            {
                if (EnableRotate)
                {
                    // Touch rotation reads the same mouse axes as the desktop path.
                    DoRotation(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                }
            }
        }

        private void HandleTouchEventForZoom()
        {
            // Get the current distance between two fingers so as to implement Zooming.
                if (currentInteractionType == InteractionType.Zoom)
                {
                    if (EnableZoom)
                    {
                        isZooming = true;
                        _touchPointOne = Input.GetTouch(0);
                        _touchPointTwo = Input.GetTouch(1);
                        // Subtracting deltaPosition recovers where each finger was on the previous
                        // frame.
                        _touchOnePreviousPosition = _touchPointOne.position - _touchPointOne.deltaPosition;
                        // Receives touch two's previous-frame position, mirroring the line above.
                        _touchTwoCurrentPosition = _touchPointTwo.position - _touchPointTwo.deltaPosition;
                        _previousTouchDistance = Vector2.Distance(_touchOnePreviousPosition, _touchTwoCurrentPosition);
                        _currentTouchDistance = Vector2.Distance(_touchPointOne.position, _touchPointTwo.position);

                        // Previous distance minus current distance: fingers spreading from 100 to
                        // 120 pixels give -20, which DoZoomMovement stores as ZoomDelta -20 with a
                        // fade amplitude of -2.
                        DoZoomMovement(_previousTouchDistance - _currentTouchDistance);
                    }

                }
        }
        /// <summary>
        /// A value whose magnitude exceeds ZoomThreshold becomes this frame's ZoomDelta and
        /// restarts the fade. Anything smaller continues the fade from the stored amplitude.
        /// </summary>
        private void DoZoomMovement(float currentZoomDelta)
        {
            if (Mathf.Abs(currentZoomDelta) > ZoomThreshold)
            {
                ZoomDelta = currentZoomDelta;
                _smoothZoomResetTimer = 0f;
                _lastZoomDeltaValue = Mathf.Abs(currentZoomDelta) > SmoothZoomDeltaValueMax
                    ? Mathf.Sign(currentZoomDelta) * SmoothZoomDeltaValueMax
                    : currentZoomDelta;
            }
            else
            {
                DoSmoothZoomReset();
            }
        }
        
        private void DoRotation(float rotationX, float rotationY)
        {
            // True when the absolute value of rotationX is at least RotationThreshold, so exactly
            // 0.1 is accepted and 0.09 goes to the fade branch.
            if (System.Math.Max(Mathf.Abs(rotationX), Mathf.Abs(RotationThreshold)) == Mathf.Abs(rotationX))
            {
                RotationXDelta = rotationX;
                // Example: rotationX -0.4 sets RotationXDelta to -0.4 and stores -0.03 as the fade
                // amplitude.
                _lastRotationInXAxisValue = Mathf.Abs(rotationX) > SmoothRotationDeltaValueMax ? Mathf.Sign(rotationX) * SmoothRotationDeltaValueMax : rotationX;
                _smoothRotationForXAxisResetTimer = 0f;
            }
            else
            {
                DoSmoothRotationResetForXAxis();
            }

            if (System.Math.Max(Mathf.Abs(rotationY), Mathf.Abs(RotationThreshold)) == Mathf.Abs(rotationY))
            {
                RotationYDelta = rotationY;
                _lastRotationInYAxisValue = Mathf.Abs(rotationY) > SmoothRotationDeltaValueMax ? Mathf.Sign(rotationY) * SmoothRotationDeltaValueMax : rotationY;
                _smoothRotationForYAxisResetTimer = 0f;
            }
            else
            {
                DoSmoothRotationResetForYAxis();
            }
        }
        
        private void HandleTouchEventForPan()
        {
            if (currentInteractionType == InteractionType.Pan)
            {
                if (EnablePan)
                {
                    // Pan has no fade: while enabled it copies the axes directly each frame.
                    PanXDelta = Input.GetAxis("Mouse X");
                    PanYDelta = Input.GetAxis("Mouse Y");
                }

            }
        }

        /// <summary>
        /// Called on every gesture change so a pan value does not carry over into rotation or zoom.
        /// </summary>
        private void ResetPan()
        {
            PanXDelta = PanYDelta = 0f;
        }
        #endregion

        #endregion

        #endregion
    }
}
