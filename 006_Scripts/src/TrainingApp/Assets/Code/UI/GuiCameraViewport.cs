/*
 * Keeps a target camera's normalized viewport rectangle matched to the screen area covered by this
 * RectTransform. Wire looks up the RectTransform and the world camera of the enclosing Canvas.
 * Update reacts to the transform's hasChanged flag or to the force flag set by SetCamera. It
 * converts the bottom-left and top-right world corners to viewport coordinates through the canvas
 * camera and writes the result to the target camera's rect. Wire must run, in Awake or through the
 * inspector Apply button, before any update, since the conversion uses the fields it fills.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent(typeof(RectTransform))]
    internal sealed class GuiCameraViewport : MonoBehaviour
    {
        /// <summary>
        /// Buffer reused for GetWorldCorners, which fills four corners in the order bottom-left,
        /// top-left, top-right, bottom-right.
        /// </summary>
        private readonly Vector3[] _corners = new Vector3[4];

        /// <summary>
        ///     Forces an update, because something changed in the UI that cannot be detected here.
        /// </summary>
        [NonSerialized]
        private bool _force;

        /// <summary>
        /// Cached result of HasCamera, refreshed by SetCamera and Wire, so UpdateCameraViewport
        /// tests a plain bool instead of comparing the camera to null each frame.
        /// </summary>
        [NonSerialized]
        private bool _hasCamera;
        [NonSerialized]
        private RectTransform _transform;
        [NonSerialized]
        private Camera _uiCamera;
        [SerializeField]
        private Camera _camera;

        private bool HasCamera => _camera != null;

        /// <summary>
        ///     Sets the target camera.
        /// </summary>
        internal void SetCamera([CanBeNull]
Camera targetCamera)
        {
            _camera = targetCamera;
            _hasCamera = HasCamera;
            _force = true;
        }

        /// <summary>
        ///     Applies the transform of the <see cref="RectTransform" /> to the target camera.
        /// </summary>
        [Button]
        [EnableIf(nameof(HasCamera))]
        [UsedImplicitly]
        private void Apply()
        {
            // Wiring first lets the inspector button work in edit mode, before Awake has filled
            // the transform and canvas camera.
            Wire();

            UpdateCameraViewport();
        }

        private void Awake()
        {
            Wire();
        }

        /// <summary>
        ///     Computes the viewport rectangle for the underlying <see cref="RectTransform" />.
        /// </summary>
        private Rect ComputeTransformRectangle()
        {
            _transform.GetWorldCorners(_corners);

            // Example: corners that map to viewport points (0.25, 0.1) and (0.75, 0.9) give Rect(x
            // 0.25, y 0.1, width 0.5, height 0.8).
            var point1 = _uiCamera.WorldToViewportPoint(_corners[0]);
            var point2 = _uiCamera.WorldToViewportPoint(_corners[2]);

            return new Rect(
                           point1,
                           point2 - point1);
        }

        [SuppressMessage(
                         "NDepend",
                         "ND1108:AvoidCallingVirtualMethodsFromConstructors",
                         Justification = "Serialized reference is known to be valid and an instance of this type.")]
        private void Update()
        {
            if (!_transform.hasChanged &&
                !_force)
            {
                return;
            }

            _force = false;
            // Clearing the flag means the next change must set it again before the camera is
            // updated; other scripts reading hasChanged on this transform also see it cleared.
            _transform.hasChanged = false;

            UpdateCameraViewport();
        }

        private void UpdateCameraViewport()
        {
            if (!_hasCamera)
            {
                // don't do anything if no target camera has been specified.
                return;
            }

            var transformRectangle = ComputeTransformRectangle();
            _camera.rect = transformRectangle;
        }

        private void Wire()
        {
            // Needs a Canvas on this object or a parent, because its worldCamera is used for every
            // conversion.
            var canvas = GetComponentInParent<Canvas>();
            _transform = GetComponent<RectTransform>();
            _uiCamera = canvas.worldCamera;
            _hasCamera = HasCamera;
        }
    }
}
