/*
 * At start, enlarges the 3D scene view's rect 20 units past its anchors on every side. It also
 * reports the rect's bottom-left and top-right world corners.
 */
using Zallabex.TrainingApp.Domain.SitePlanner;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SiteSimulationCameraRenderingAreaView : MonoBehaviour
    {
        private RectTransform _Scene3DViewRectTransform;
        private RectTransform _maskingAreaRectTransform;

        private void Awake()
        {
            _Scene3DViewRectTransform = GetComponent<RectTransform>();
            // The parent must have a RectTransform. It is the masking area whose bottom offset
            // Start raises to 20.
            _maskingAreaRectTransform = transform.parent.gameObject.GetComponent<RectTransform>();
        }

        private void Start()
        {
            ExpandSite3DView();
        }

        public Vector2[] GetRectBounds()
        {
            var bounds = new Vector3[4];
            _Scene3DViewRectTransform.GetWorldCorners(bounds);

            // In GetWorldCorners order, index 0 is bottom-left and index 2 is top-right. The z
            // values are dropped.
            return new[] { new Vector2(bounds[0].x, bounds[0].y), new Vector2(bounds[2].x, bounds[2].y) };
        }

        private void ExpandSite3DView()
        {
            _Scene3DViewRectTransform.offsetMin = new Vector2(-20, -20);
            _Scene3DViewRectTransform.offsetMax = new Vector2(20, 20);

            _maskingAreaRectTransform.offsetMin = new Vector2(_maskingAreaRectTransform.offsetMin.x, 20);
        }
    }
}
