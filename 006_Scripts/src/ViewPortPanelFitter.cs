/*
 * Fits the target camera's viewport to this UI panel and shows the UI render camera's texture in
 * the panel's RawImage. Each frame, SetViewPort recomputes the normalized screen rectangle and
 * reallocates the texture when the panel's pixel size changes. SetupUICamera finds the UI camera
 * below the target camera or creates it there; it can get an AR background and is removed by
 * DestroyUICamera. SetTargetCamera reports the interaction area through the static
 * UpdateInteraction callback.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Fits the viewport of the target camera into this panel, shows the output of
    /// the UI render camera in the attached <see cref="RawImage"/> and updates the
    /// aspect ratio of the attached <see cref="AspectRatioFitter"/>.
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    public class ViewPortPanelFitter : MonoBehaviour
    {
        /// <summary>
        /// Static, so every panel raises the same shared callback with a camera and a normalized
        /// interaction rectangle.
        /// </summary>
        public static Action<Camera, Rect> UpdateInteraction;

        [SerializeField] private Camera _targetCamera;
        [SerializeField] private Camera _uiRenderCamera;
        [SerializeField] private RectTransform _interactionRect;
    
        private RectTransform _rectTransform;
        private AspectRatioFitter _aspectFitter;


        /// <summary>
        /// Treats the element's world position as pixels; e.g. on a 1000x500 screen, a 200x100 rect
        /// at (500, 250) with pivot (0.5, 0.5) and scale 1 gives width 0.2, height 0.2 and origin
        /// (0.4, 0.4).
        /// </summary>
        public static Rect UIRectToViewport([NotNull] RectTransform uiElement)
        {
            var r = uiElement.rect;
            var p = uiElement.position;
            var c = new Vector2(p.x / Screen.width, p.y / Screen.height);
            r.width = r.width / Screen.width;
            r.height = r.height / Screen.height;
            var scale = uiElement.lossyScale;
            r.width *= scale.x;
            r.height *= scale.y;
            var pivot = uiElement.pivot;
            c.x -= r.width * pivot.x;
            c.y -= r.height * pivot.y;
            r.position = c;
            return r;
        }
    
        public void SetTargetCamera(Camera cam)
        {
            _targetCamera = cam;
            if (_targetCamera)
            {
                // A dedicated interaction rect takes priority; without one the whole panel is the
                // interaction area.
                if (_interactionRect)
                {
                    UpdateInteraction?.Invoke(_targetCamera, UIRectToViewport(_interactionRect));
                }
                else
                {
                    UpdateInteraction?.Invoke(_targetCamera, UIRectToViewport(_rectTransform));
                }
            }
        }

        public void SetupUICamera()
        {
            GetComponent<RawImage>().enabled = true;
            if (_targetCamera.transform.childCount > 0)
            {
                // GetComponentsInChildren also returns the target camera itself, so index 1 picks
                // a camera below it, and its existing texture is reused.
                _uiRenderCamera = _targetCamera.GetComponentsInChildren<Camera>()[1];
                GetComponent<RawImage>().texture = _uiRenderCamera.targetTexture;
                return;
            }

            _uiRenderCamera = new GameObject("_UI_CAMERA").AddComponent<Camera>();
            var uiCamTransform = _uiRenderCamera.transform;
            uiCamTransform.SetParent(_targetCamera.transform);
            uiCamTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            uiCamTransform.localRotation = Quaternion.identity;
            // The render texture for a new camera is created later by SetViewPort.
            _uiRenderCamera.CopyFrom(_targetCamera);
        }

        public void AttachARBackground()
        {
            if (!_uiRenderCamera)
            {
                return;
            }
            
            _uiRenderCamera.gameObject.AddComponent<ARCameraBackground>();
        }

        public void DestroyUICamera()
        {
            if (!_uiRenderCamera)
            {
                return;
            }

            // The render texture is destroyed separately because destroying the camera object does
            // not free it.
            Destroy(_uiRenderCamera.targetTexture);
            Destroy(_uiRenderCamera.gameObject);
            GetComponent<RawImage>().enabled = false;
            // Cleared so SetViewPort and AttachARBackground do nothing until a new UI camera is
            // set up.
            _uiRenderCamera = null;
        }
    
        private void Awake()
        {
            _aspectFitter = GetComponent<AspectRatioFitter>();
            // The float cast avoids integer division: 1920 by 1080 gives about 1.78 rather than 1.
            _aspectFitter.aspectRatio = (float) Screen.width / Screen.height;
            _rectTransform = GetComponent<RectTransform>();
        }

        private void OnDrawGizmos()
        {
            // Fetched again because Awake may not have run in edit mode.
            _rectTransform = GetComponent<RectTransform>();
            SetViewPort();
        }

        private void Update()
        {
            SetViewPort();
        }

        private void SetViewPort()
        {
            if (_targetCamera == null)
            {
                return;
            }

            if (_uiRenderCamera == null)
            {
                return;
            }

            var rect = UIRectToViewport(_rectTransform);
            _targetCamera.rect = rect;

            var size = _rectTransform.rect.size;
            // The UI camera always fills its own texture; only the target camera is limited to the
            // panel's area.
            _uiRenderCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

            if (_uiRenderCamera.targetTexture == null)
            {
                _uiRenderCamera.targetTexture = new RenderTexture((int) size.x, (int) size.y, 1);
                GetComponent<RawImage>().texture = _uiRenderCamera.targetTexture;
            }
            else
            {
                var oldRenderTexture = _uiRenderCamera.targetTexture;
                // Sizes are truncated to whole pixels, so a panel widening from 800 to 801.7 (801)
                // triggers a new texture.
                if (oldRenderTexture.width != (int) size.x || oldRenderTexture.height != (int) size.y)
                {
                    // Detached before release and destruction so the camera never refers to a
                    // destroyed texture.
                    _uiRenderCamera.targetTexture = null;
                    oldRenderTexture.Release();
                    DestroyImmediate(oldRenderTexture);

                    oldRenderTexture = new RenderTexture((int) size.x, (int) size.y, 1);
                    _uiRenderCamera.targetTexture = oldRenderTexture;

                    GetComponent<RawImage>().texture = _uiRenderCamera.targetTexture;
                }
            }
        }
    }
}
