/*
 * Extension setters that change one component of a RectTransform's world position, anchored
 * position, size delta or edge offsets while keeping the others.
 */
using UnityEngine;

namespace ALRAREL
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// position is a Vector3, and assigning a Vector2 to it sets z to 0, so both world-position
        /// setters also flatten depth.
        /// </summary>
        public static void SetPositionX(this RectTransform tr, float targetPositionX)
        {
            var target = tr.position;
            tr.position = new Vector2(targetPositionX, target.y);
        }

        public static void SetPositionY(this RectTransform tr, float targetPositionY)
        {
            var target = tr.position;
            tr.position = new Vector2(target.x, targetPositionY);
        }

        public static void SetPositionAnchoredX(this RectTransform tr, float targetPositionX)
        {
            var target = tr.anchoredPosition;
            tr.anchoredPosition = new Vector2(targetPositionX, target.y);
        }

        public static void SetPositionAnchoredY(this RectTransform tr, float targetPositionY)
        {
            var target = tr.anchoredPosition;
            tr.anchoredPosition = new Vector2(target.x, targetPositionY);
        }

        /// <summary>
        /// sizeDelta equals the rect size only when both anchors coincide. With stretched anchors
        /// it is the amount added to the anchored area.
        /// </summary>
        public static void SetWidth(this RectTransform tr, float targetWidth)
        {
            var target = tr.sizeDelta;
            tr.sizeDelta = new Vector2(targetWidth, target.y);
        }

        public static void SetHeight(this RectTransform tr, float targetHeight)
        {
            var target = tr.sizeDelta;
            tr.sizeDelta = new Vector2(target.x, targetHeight);
        }
        
        public static void SetLeft(this RectTransform rt, float left)
        {
            rt.offsetMin = new Vector2(left, rt.offsetMin.y);
        }

        /// <summary>
        /// offsetMax is measured from the top-right anchor, so insets are negated: SetRight(10)
        /// stores offsetMax.x = -10, which moves the right edge 10 units inward.
        /// </summary>
        public static void SetRight(this RectTransform rt, float right)
        {
            rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
        }

        public static void SetTop(this RectTransform rt, float top)
        {
            rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
        }

        public static void SetBottom(this RectTransform rt, float bottom)
        {
            rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
        }

        /// <summary>
        /// Sets all four insets at once, with right and top negated in the same way as SetRight and
        /// SetTop.
        /// </summary>
        public static void SetStretch(this RectTransform rt, float left, float top, float right, float bottom)
        {
            rt.offsetMax = new Vector2(-right, -top);
            rt.offsetMin = new Vector2(left, bottom);
        }
    }
}
