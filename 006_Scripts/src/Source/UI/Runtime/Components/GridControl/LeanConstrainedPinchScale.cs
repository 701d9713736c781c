using Lean.Touch;
using UnityEngine;
using UnityEngine.Serialization;
using Lean.Common;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>This component allows you to scale the current GameObject relative to the instances of the <b>LeanFinger</b> class.</summary>
    [AddComponentMenu(LeanTouch.ComponentPathPrefix + "Constrained Pinch Scale")]
    public class LeanConstrainedPinchScale : MonoBehaviour
    {
        /// <summary>Used to specify which fingers can be used by this component.</summary>
        public LeanFingerFilter Use = new LeanFingerFilter(true);

        /// <summary>Allows you to override the camera used to calculate finger distance (None = MainCamera).
        /// This is only needed if you're using a different camera to select/manipulate the object.
        /// This is only used with <b>Relative = true</b>.</summary>
        [FormerlySerializedAs("Camera")] [SerializeField] private Camera _camera;

        /// <summary>Allows you to enable or disable relative control.
        /// The relative point is the screen center, so if this is enabled then the pinch point is used to offset it.</summary>
        [FormerlySerializedAs("Relative")] [SerializeField] private bool relative;

        /// <summary>The remaining position offset that is damped over time.</summary>
        [SerializeField] private Vector3 remainingScale;

        /// <summary>The scaling applied to the current local scale.</summary>
        [FormerlySerializedAs("Sensitivity")] [SerializeField] private float sensitivity = 1.0f;

        /// <summary>This allows you to control how quickly the current scale interpolates to the target scale.
        /// -1 = Instantly change.
        /// 1 = Slowly change.
        /// 10 = Quickly change.</summary>
        [FormerlySerializedAs("Damping")]
        [FormerlySerializedAs("Dampening")]
        [SerializeField] private float damping = -1.0f;
        
        [FormerlySerializedAs("MinimumScale")]
        [SerializeField] private Vector3 minimumScale = Vector3.one;
        
        [FormerlySerializedAs("MaximumScale")]
        [SerializeField] private Vector3 maximumScale = 5 * Vector3.one;

        /// <summary>Allows you to override the camera used to calculate finger distance (None = MainCamera).
        /// This is only needed if you're using a different camera to select/manipulate the object.
        /// This is only used with <b>Relative = true</b>.</summary>
        public Camera Camera
        {
            set
            {
                _camera = value;
            }
            get
            {
                return _camera;
            }
        }

        /// <summary>Allows you to enable or disable relative control.
        /// The relative point is the screen center, so if this is enabled then the pinch point is used to offset it.</summary>
        public bool Relative
        {
            set
            {
                relative = value;
            }
            get
            {
                return relative;
            }
        }

        /// <summary>The scaling applied to the current local scale.</summary>
        public float Sensitivity
        {
            set
            {
                sensitivity = value;
            }
            get
            {
                return sensitivity;
            }
        }

        /// <summary>This allows you to control how quickly the current scale interpolates to the target scale.
        /// -1 = Instantly change.
        /// 1 = Slowly change.
        /// 10 = Quickly change.</summary>
        public float Damping
        {
            set
            {
                damping = value;
            }
            get
            {
                return damping;
            }
        }

        public Vector3 MinimumScale { get => minimumScale; set => minimumScale = value; }
        public Vector3 MaximumScale { get => maximumScale; set => maximumScale = value; }

        /// <summary>This allows you to manually add a finger to the list.
        /// NOTE: The <b>Use.RequiredFingerCount</b> is ignored when you manually add a finger.</summary>
        public void AddFinger(LeanFinger finger)
        {
            Use.AddFinger(finger);
        }

        /// <summary>This allows you to manually remove a finger from the list.</summary>
        public void RemoveFinger(LeanFinger finger)
        {
            Use.RemoveFinger(finger);
        }

        /// <summary>This allows you to manually remove all fingers from the list.</summary>
        public void RemoveAllFingers()
        {
            Use.RemoveAllFingers();
        }

        protected virtual void Awake()
        {
            Use.UpdateRequiredSelectable(gameObject);
        }

        /// <summary>
        /// The position is captured before any pinch translation. The frame's movement is then
        /// routed through remainingScale, so it can be damped instead of applied at once.
        /// </summary>
        protected virtual void Update()
        {
            // Get the fingers we want to use
            var localPosition = transform.localPosition;
            var fingers = Use.UpdateAndGetFingers();

            // Get the pinch scale of these fingers
            var pinchScale = LeanGesture.GetPinchScale(fingers);

            // Make sure the scale is valid
            if (pinchScale != 1.0f)
            {
                // Make the pinch more or less sensitive?
                pinchScale = Mathf.Pow(pinchScale, sensitivity);

                // In relative mode the object also moves away from or toward the pinch center, so
                // content under the fingers stays roughly under them.
                if (relative == true)
                {
                    var pinchScreenCenter = LeanGesture.GetScreenCenter(fingers);
                    var currentMagnitude = transform.localScale.magnitude;
                    // This is the scale ratio left after clamping the magnitude, so the movement
                    // matches the clamped scale. Example: magnitude 8 with pinch 1.5 gives 12,
                    // clamped to about 8.66 (magnitude of 5,5,5), so the ratio is about 1.08. A
                    // zero magnitude falls back to the raw pinch to avoid dividing by zero.
                    var appliedPinchScale = currentMagnitude > 0.0f
                        ? Mathf.Clamp(currentMagnitude * pinchScale, MinimumScale.magnitude, MaximumScale.magnitude) / currentMagnitude
                        : pinchScale;

                    // A RectTransform is placed through its canvas and parent rectangle rather
                    // than through a world camera.
                    if (transform is RectTransform)
                    {
                        TranslateUI(appliedPinchScale, pinchScreenCenter);
                    }
                    else
                    {
                        Translate(appliedPinchScale, pinchScreenCenter);
                    }
                }

                var targetScale = transform.localScale;

                // Limits compare magnitudes only. Reaching a limit snaps to that whole vector,
                // which replaces any non-uniform proportions the scale had.
                targetScale *= pinchScale;
                // Make sure the scales are not too big or small
                if (targetScale.magnitude >= MaximumScale.magnitude)
                {
                    transform.localScale = MaximumScale;
                }
                else if (targetScale.magnitude <= MinimumScale.magnitude)
                {
                    transform.localScale = MinimumScale;
                }
                else
                {
                    transform.localScale =
                        targetScale;
                }

                // This holds a position offset despite its name. Here it gains the translation
                // made this frame, before the position below is reset from localPosition.
                remainingScale += transform.localPosition - localPosition;
            }

            // This runs every frame, even without a pinch, so any leftover offset keeps draining
            // toward zero.
            var factor = LeanHelper.GetDampenFactor(damping, Time.deltaTime);
            var newRemainingScale = Vector3.Lerp(remainingScale, Vector3.zero, factor);
            // The position is rebuilt from the start-of-frame value plus only the share of the
            // offset consumed this frame.
            transform.localPosition = localPosition + remainingScale - newRemainingScale;
            remainingScale = newRemainingScale;
        }
        
        /// <summary>
        /// With no camera set and a Screen Space Overlay canvas, cam stays null, which
        /// RectTransformUtility treats as overlay space.
        /// </summary>
        protected virtual void TranslateUI(float pinchScale, Vector2 pinchScreenCenter)
        {
            var cam = _camera;

            // Make sure the camera exists
            if (cam == null)
            {
                var c = transform.GetComponentInParent<Canvas>();

                if (c != null && c.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    cam = c.worldCamera;
                }
            }

            var screenPoint = RectTransformUtility.WorldToScreenPoint(cam, transform.position);

            // Scale pinch screen point out of the initial screen center
            screenPoint.x = pinchScreenCenter.x + (screenPoint.x - pinchScreenCenter.x) * pinchScale;
            screenPoint.y = pinchScreenCenter.y + (screenPoint.y - pinchScreenCenter.y) * pinchScale;

            var worldPoint = default(Vector3);

            // Convert back to world space
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, screenPoint, cam, out worldPoint) == true)
            {
                // The object only moves when the screen point hits the parent rectangle's plane.
                transform.position = worldPoint;
            }
        }

        protected virtual void Translate(float pinchScale, Vector2 screenCenter)
        {
            var cam = LeanHelper.GetCamera(_camera, gameObject);
            
            if (cam != null)
            {
                // Screen position of the transform
                var screenPoint = cam.WorldToScreenPoint(transform.position);

                // Scale pinch screen point out of the initial screen center
                screenPoint.x = screenCenter.x + (screenPoint.x - screenCenter.x) * pinchScale;
                // z is left unchanged, so ScreenToWorldPoint returns the point at its original
                // depth from the camera.
                screenPoint.y = screenCenter.y + (screenPoint.y - screenCenter.y) * pinchScale;

                // Convert back to world space
                transform.position = cam.ScreenToWorldPoint(screenPoint);
            }
            else
            {
                // This is logged on every frame that has a pinch while no camera is found.
                Debug.LogError("Failed to find camera. Either tag your cameras MainCamera, or set one in this component.", this);
            }

            
        }
    }
}
