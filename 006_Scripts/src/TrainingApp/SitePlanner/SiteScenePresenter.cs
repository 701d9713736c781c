/*
 * Keeps the simulation and AR cameras' viewports matched to the on-screen simulation rectangle of
 * a SiteSimulationView. The constructor caches both cameras' culling masks and subscribes to two
 * view events. On a rectangle update, it maps the view's corners into 0..1 viewport space and
 * restores the cached masks. On an orientation change, it resets both cameras to full screen and
 * sets their masks from the "Nothing" layer name until the next rectangle update. Dispose removes
 * both handlers.
 */
using JetBrains.Annotations;
using System;
using Zallabex.TrainingApp.Data;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SiteScenePresenter : IDisposable
    {
        private readonly SiteSimulationView _view;

        private int _simulationCameraCullingMask;
        private int _arCameraCullingMask;

        public SiteScenePresenter([NotNull] SiteSimulationView view)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));

            _view.OnUpdateSiteSimulationScreenRectUpdate += UpdateCameraViewPortRect;
            _view.OnCameraRectUpdateForScreenOrientationChange += HandleCameraForScreenOrientationChange;

            _simulationCameraCullingMask = _view.SimulationCameraCullingMask;
            _arCameraCullingMask = _view.ARCameraCullingMask;
        }

        private void UpdateCameraViewPortRect()
        {
            var skewedRect = _view.GetSiteSimulationViewRectBounds();

            // Width is top-right x minus top-left x, and height is top-left y minus bottom-left y.
            // On a 1920×1080 screen, a rect from (0,0) to (1440,1080) gives x 0, y 0, width 0.75
            // and height 1.
            var skewedRectWidth = skewedRect[2].x - skewedRect[1].x;
            var skewedRectHeight = skewedRect[1].y - skewedRect[0].y;

            var posX = MapRectBounds(skewedRect[0].x, 0, UnityEngine.Screen.width, 0, 1);
            var posY = MapRectBounds(skewedRect[0].y, 0, UnityEngine.Screen.height, 0, 1);

            var camRectWidth = MapRectBounds(skewedRectWidth, 0, UnityEngine.Screen.width, 0, 1);
            var camRectHeight = MapRectBounds(skewedRectHeight, 0, UnityEngine.Screen.height, 0, 1);

            _view.SetCameraViewPortRect(posX, posY, camRectWidth, camRectHeight);
            _view.SimulationCameraCullingMask = _simulationCameraCullingMask;
            _view.ARCameraCullingMask = _arCameraCullingMask;
        }

        private void HandleCameraForScreenOrientationChange()
        {
            _view.SetCameraViewPortRect(0, 0, 1, 1);
            _view.SimulationCameraCullingMask = UnityEngine.LayerMask.GetMask("Nothing");
            _view.ARCameraCullingMask = UnityEngine.LayerMask.GetMask("Nothing");
        }

        /// <summary>
        /// Maps a value from one range to another range
        /// </summary>
        private float MapRectBounds(float x, float in_min, float in_max, float out_min, float out_max)
        {
            // A linear rescale from the input range to the output range. If in_max equals in_min,
            // the division is by zero.
            return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
        }

        public void Dispose()
        {
            _view.OnUpdateSiteSimulationScreenRectUpdate -= UpdateCameraViewPortRect;
            _view.OnCameraRectUpdateForScreenOrientationChange -= HandleCameraForScreenOrientationChange;
        }
    }
}
