/*
 * UpdateScale turns the camera distance into a 0–1 fraction between the two configured distances
 * and maps it to a uniform scale between the minimum and the maximum, optionally eased. Update
 * calls it each frame with the stored camera only when auto update is on and a camera is set;
 * otherwise callers call it themselves. The setters take effect on the next call.
 */
using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// Scales a GameObject (e.g. a reticle) by its distance to a camera: minimum scale at the near distance, maximum at the far
    /// one, linearly or smoothly in between.
    /// </summary>
    public class ALRAREL_XR_GameObjectScaler : ALRAREL_XR_Element, I_ALRAREL_XR_GameObjectScaler
    {
        [SerializeField] private Camera _camera;
        [SerializeField] private float _minScale = 0.5f;
        [SerializeField] private float _maxScale = 2f;
        [SerializeField] private float _distanceForMinScale = 0.5f;
        [SerializeField] private float _distanceForMaxScale = 10f;
        [SerializeField] private bool _autoUpdate;
        [SerializeField] private bool _useLinearInterpolation = true;

        private void Update()
        {
            if (_autoUpdate && _camera != null)
            {
                UpdateScale(_camera);
            }
        }

        public void UpdateScale(Camera camera)
        {
            Ensure.ArgumentNotNull(camera, nameof(camera));
            float distance = Vector3.Distance(camera.transform.position, transform.position);
            // InverseLerp clamps, so distances at or below the min-scale distance give 0 and those
            // at or beyond the max-scale distance give 1; with the defaults 0.5 and 10, a distance
            // of 5.25 gives t = 0.5.
            float t = Mathf.InverseLerp(_distanceForMinScale, _distanceForMaxScale, distance);
            // Smoothstep, 3t² − 2t³, keeps 0, 0.5 and 1 in place but flattens both ends; t = 0.25
            // becomes 0.15625.
            if (!_useLinearInterpolation) { t = t * t * (3f - 2f * t); }
            // With the defaults, t = 0.5 gives a scale of 1.25 on every axis (0.5 + 1.5 × 0.5).
            transform.localScale = Vector3.one * Mathf.Lerp(_minScale, _maxScale, t);
        }

        public void SetMaxScale(float maxScale) => _maxScale = maxScale;
        public void SetMinScale(float minScale) => _minScale = minScale;
        public void SetDistanceForMaxScale(float distance) => _distanceForMaxScale = distance;
        public void SetDistanceForMinScale(float distance) => _distanceForMinScale = distance;
        public void SetCamera(Camera cam) => _camera = cam;
        public void SetAutoUpdate(bool autoUpdate) => _autoUpdate = autoUpdate;
        public void SetLinearInterpolation(bool useLinearInterpolation) => _useLinearInterpolation = useLinearInterpolation;
    }
}
