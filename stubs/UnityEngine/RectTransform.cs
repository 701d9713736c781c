// Stand-in for UnityEngine's RectTransform and RectTransformUtility (Unity engine): anchors, pivot, size and
// anchored position; rect and corners computed from the parent's rect, as Unity's layout would place them.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition;
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private float m_PositionZ;

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_AnchorMin; set { m_AnchorMin = value; DimensionsChanged(); } }
        public Vector2 anchorMax { get => m_AnchorMax; set { m_AnchorMax = value; DimensionsChanged(); } }
        public Vector2 sizeDelta { get => m_SizeDelta; set { m_SizeDelta = value; DimensionsChanged(); } }
        public Vector2 pivot { get => m_Pivot; set { m_Pivot = value; Changed(); } }

        public Vector2 anchoredPosition
        {
            get => m_AnchoredPosition;
            set { m_AnchoredPosition = value; Changed(); }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
                DimensionsChanged();
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
                DimensionsChanged();
            }
        }

        private Rect ParentRect => m_Parent is RectTransform p ? p.rect : default;

        public Rect rect
        {
            get
            {
                var size = m_SizeDelta + Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // where the pivot sits in the parent's local space when anchoredPosition is zero
        private Vector2 AnchorReference
        {
            get
            {
                var parentRect = ParentRect;
                var anchor = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                    Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return parentRect.position + Vector2.Scale(parentRect.size, anchor);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            var p = AnchorReference + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_PositionZ);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_AnchoredPosition = (Vector2)value - AnchorReference;
            m_PositionZ = value.z;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var i = (int)axis;
            var delta = m_SizeDelta;
            delta[i] = size - ParentRect.size[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = delta;
        }

        /// <summary>
        /// Unity logs an error and leaves the array untouched when it is null or shorter than four;
        /// here such an array throws.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            var m = localToWorldMatrix;
            for (var i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        /// <summary>
        /// Empty here because rect and position are computed from the fields on every read, so
        /// there is no cached layout for it to refresh as in Unity.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        private void DimensionsChanged()
        {
            Changed();
            if (m_GameObject != null) Lifecycle.SendMessage(this, "OnRectTransformDimensionsChange");
        }

        internal override void CopyFrom(Transform other, bool takePlace)
        {
            if (other is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_SizeDelta = r.m_SizeDelta;
                m_Pivot = r.m_Pivot;
            }
            base.CopyFrom(other, takePlace);
            if (other is RectTransform source)
            {
                m_AnchoredPosition = source.m_AnchoredPosition;
                m_PositionZ = source.m_PositionZ;
            }
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // With no camera, the screen point comes back with z 0 and is not projected onto the
            // rect's plane; Unity projects it by casting along the forward axis.
            worldPoint = screenPoint;
            if (cam == null) return true;
            var ray = cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out var distance)) return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
    }
}
