using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// The ALRAREL_XR_CanvasScaler class is responsible for scaling a Canvas based on the distance and field of view from a specified camera.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class ALRAREL_XR_CanvasScaler : ALRAREL_XR_Element, I_ALRAREL_XR_CanvasScaler
    {
        /// <summary>
        /// Until a camera is set here or through SetCamera, Update does nothing.
        /// </summary>
        [SerializeField]
        private Camera _camera = null;

        [SerializeField]
        private float _fieldOfView = 50f;

        [SerializeField]
        private float _distance = 1f;

        [SerializeField, Tooltip("Updates scale based on fov and disance to camera")]
        private bool _updateScale = true;

        [SerializeField, Tooltip("Updates position based on fov and disance to camera")]
        private bool _updatePosition = true;

        [SerializeField, Tooltip("Updates rotation based on fov and camera forward vector")]
        private bool _updateRotation = true;

        private Canvas _canvas;
        private RectTransform _rectTransform;

        /// <summary>
        /// Called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            _canvas = GetComponent<Canvas>();
            _rectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Updates the transform properties of the canvas based on the camera's position, field of view, and distance.
        /// If the rectTransform or camera is null, the method does nothing.
        /// </summary>
        private void Update()
        {
            if (_rectTransform == null || _camera == null)
            {
                return;
            }

            UpdateTransform(_camera, _fieldOfView, _distance);
        }

        /// <summary>
        /// Called when the script is loaded or a value is changed in the inspector.
        /// Performs validation and sets up variables.
        /// </summary>
        private void OnValidate()
        {
            // In the editor this can run before Awake, so the RectTransform is fetched here if
            // needed.
            if (_camera == null)
            {
                return;
            }
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            UpdateTransform(_camera, _fieldOfView, _distance);
        }

        /// <summary>
        /// Sets the distance of the ALRAREL XR canvas.
        /// </summary>
        /// <param name="distance">The distance to set.</param>
        public void SetDistance(float distance)
        {
            // Not validated. UpdateTransform raises values below 0.01 to 0.01 on the next frame.
            _distance = distance;
        }

        /// <summary>
        /// Sets the field of view for the ALRAREL_XR_CanvasScaler.
        /// </summary>
        /// <param name="fieldOfView">The field of view in degrees.</param>
        public void SetFieldOfView(float fieldOfView)
        {
            _fieldOfView = fieldOfView;
        }

        /// <summary>
        /// Sets the update behaviour for the canvas.
        /// </summary>
        /// <param name="updatePosition">True, if position should be updated; otherwise false.</param>
        /// <param name="updateRotation">True, if rotation should be updated; otherwise false.</param>
        /// <param name="updateScale">True, if scale should be updated; otherwise false.</param>
        public void SetUpdateBehaviour(bool updatePosition, bool updateRotation, bool updateScale)
        {
            _updatePosition = updatePosition;
            _updateRotation = updateRotation;
            _updateScale = updateScale;
        }

        /// <summary>
        /// Sets the camera for the ALRAREL XR Canvas Scaler.
        /// </summary>
        /// <param name="camera">The camera to be set.</param>
        public void SetCamera(Camera camera)
        {
            Ensure.ArgumentNotNull(camera, nameof(camera));
            _camera = camera;
            // Depends on Awake having cached _canvas. A call before Awake throws
            // NullReferenceException.
            _canvas.worldCamera = _camera;
        }

        /// <summary>
        /// Updates the transform of the ALRAREL XR canvas scaler based on the provided camera, field of view, and distance.
        /// </summary>
        /// <param name="camera">The camera to use for calculation.</param>
        /// <param name="fieldOfView">The field of view of the camera.</param>
        /// <param name="distance">The distance between the camera and the scaler.</param>
        public void UpdateTransform(Camera camera, float fieldOfView, float distance)
        {
            Ensure.ArgumentNotNull(camera, nameof(camera));
            // Zero or negative distances become 0.01, which keeps the canvas in front of the
            // camera and the scale above zero.
            distance = Mathf.Max(distance, 0.01f);

            // The scale is computed even when _updateScale is false.
            float scale = CalculateScaleBasedOnDistanceAndFOV(_rectTransform.rect, fieldOfView, distance);
            
            if (_updatePosition)
            {
                transform.position = camera.transform.position + camera.transform.forward * distance;
            }

            if (_updateRotation)
            {
                // Uses world up instead of the camera's up, so the canvas keeps no roll when the
                // head tilts sideways.
                transform.rotation = Quaternion.LookRotation(camera.transform.forward, Vector3.up);
            }

            if (_updateScale)
            {
                // Only x and y are scaled. z stays 1.
                transform.localScale = new Vector3(scale, scale, 1);
            }
        }

        /// <summary>
        /// Calculates the scale of an object based on its rect, field of view, and distance from the camera.
        /// </summary>
        /// <param name="rect">The rect of the object.</param>
        /// <param name="fov">The field of view of the camera.</param>
        /// <param name="distance">The distance of the object from the camera.</param>
        /// <returns>The scale factor to apply to the object.</returns>
        public static float CalculateScaleBasedOnDistanceAndFOV(Rect rect, float fov, float distance)
        {
            // Example: fov 50 and distance 1 give tan(25°) × 1 × 2 ≈ 0.933 visible height. A rect
            // width of 1000 then gives a scale of about 0.00093, so the canvas width spans that
            // height.
            float angle = 0.5f * Mathf.Deg2Rad * fov; // half fov in rad

            float scaleHeight = Mathf.Tan(angle) * distance * 2f;
            // Abs keeps the scale positive for a negative fov.
            scaleHeight = Mathf.Abs(scaleHeight);
            // A rect width of 0 makes t equal 0, and the float division below returns positive
            // infinity.
            float t = (rect.width / scaleHeight);

            return 1 / t;
        }
    }
}
