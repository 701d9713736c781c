/*
 * Fits the attached camera's viewport rectangle to the screen. A reference size given at a
 * reference resolution is shrunk in width on wider screens and in height on narrower ones, and
 * kept horizontally centred. It is recomputed whenever the screen aspect changes, in edit mode as
 * well.
 */
using UnityEngine;


namespace Zallabex.TrainingApp.CameraController {
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public sealed class ControlCameraViewport: MonoBehaviour {
        [SerializeField, Tooltip("Reference screen resolution.")]
        private Vector2Int _referenceResolution = new Vector2Int(2048, 2732);
        [SerializeField, Tooltip("Reference viewport size to be used with reference resolution.")]
        private Vector2 _referenceSize = new Vector2(1, 0.37f);
        private Camera _camera;
        private float _currentAspect;
        private float _referenceAspect;
        private void Awake() {
            _camera = GetComponent<Camera>();
            UpdateReferenceAspect();
        }
        private void SetViewportSize(float width, float height) {
            _camera.rect = new Rect((1 - width) / 2, _camera.rect.y, width, height);
        }
        private void OnValidate() {
            UpdateReferenceAspect();
        }
        private void Update() {
            //Set the aspect of the window only if the window is different from the current window.
            float currentAspect = (float)Screen.width / Screen.height;
            // _currentAspect starts at zero, so the first Update always applies a size.
            if (!Mathf.Approximately(currentAspect, _currentAspect)) {
                UpdateAspect(currentAspect);
            }
        }

        private void UpdateAspect(float currentAspect) {
            _currentAspect = currentAspect;
            // This is the ratio to the reference aspect (2048/2732 ≈ 0.75). A 16:9 screen gives
            // about 2.37, so width becomes 1/2.37 ≈ 0.42 at height 0.37. An aspect of 0.5 gives
            // 0.67, so height becomes 0.37 × 0.67 ≈ 0.25.
            float incomingAspect = currentAspect / _referenceAspect;
            if (incomingAspect >= 1) {
                SetViewportSize(_referenceSize.x / incomingAspect,
                    _referenceSize.y);
            } else {
                SetViewportSize(_referenceSize.x,
                    _referenceSize.y * incomingAspect);
            }
        }
        private void UpdateReferenceAspect() {
            _referenceAspect = (float)_referenceResolution.x / _referenceResolution.y;
        }
    }
}
