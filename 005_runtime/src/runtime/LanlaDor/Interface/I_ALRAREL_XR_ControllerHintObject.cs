/*
 * Contract for a hint label whose pivot can be set to one of its corners. It finds the corner
 * closest to a transform, gives that corner's position and exposes its RectTransform and
 * LineRenderer.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerHintObject : I_ALRAREL_XR_Element
    {
        public void SetPivotPoint(ALRAREL_XR_ControllerHintObject.CornerPoint pivotPoint);
        /// <summary>
        /// Use with GetCornerPointPosition: find the nearest corner first, then get its position.
        /// </summary>
        public ALRAREL_XR_ControllerHintObject.CornerPoint GetClosestCornerPoint(Transform fromPosition);
        public Vector3 GetCornerPointPosition(ALRAREL_XR_ControllerHintObject.CornerPoint corner);
        public RectTransform GetRectTransform();
        public LineRenderer GetLineRenderer();
    }
}
