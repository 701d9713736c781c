/*
 * Positions a hint panel and finds points on its edge. SetPivotPoint turns a CornerPoint into a
 * normalized RectTransform pivot, and the corner lookups derive eight world positions from the
 * rect's four world corners, averaging neighbouring corners for the midpoints.
 * GetClosestCornerPoint compares those eight points with a transform's position to pick the
 * nearest. Awake must run first, because every method uses the cached RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ALRAREL
{
    public class ALRAREL_XR_ControllerHintObject : ALRAREL_XR_Element, I_ALRAREL_XR_ControllerHintObject
    {
        public enum CornerPoint
        {
            BOTTOM_LEFT,
            LEFT_MIDDLE,
            TOP_LEFT,
            TOP_MIDDLE,
            TOP_RIGHT,
            RIGHT_MIDDLE,
            BOTTOM_RIGHT,
            BOTTOM_MIDDLE
        }

        internal RectTransform _rectTransform;
        /// <summary>
        /// Fetched in Awake and only handed out through GetLineRenderer; it stays null if the
        /// object has no LineRenderer.
        /// </summary>
        internal LineRenderer _lineRendere;

        internal CornerPoint _pivotPoint;


        internal void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _lineRendere = GetComponent<LineRenderer>();
        }

        /// <summary>
        /// The pivot is normalized, from (0,0) at bottom-left to (1,1) at top-right; TOP_MIDDLE
        /// gives (0.5, 1), so the rect's position sits at the centre of its top edge.
        /// </summary>
        public void SetPivotPoint(CornerPoint pivotPoint)
        {
            _pivotPoint = pivotPoint;

            Vector2 pivot = Vector2.zero;

            switch (_pivotPoint)
            {
                case CornerPoint.TOP_LEFT: pivot = new Vector2(0, 1); break;
                case CornerPoint.TOP_MIDDLE: pivot = new Vector2(0.5f, 1); break;
                case CornerPoint.TOP_RIGHT: pivot = new Vector2(1, 1); break;
                case CornerPoint.BOTTOM_LEFT: pivot = Vector2.zero; break;
                case CornerPoint.BOTTOM_MIDDLE: pivot = new Vector2(0.5f, 0); break;
                case CornerPoint.BOTTOM_RIGHT: pivot = new Vector2(1, 0); break;
                case CornerPoint.LEFT_MIDDLE: pivot = new Vector2(0, 0.5f); break;
                case CornerPoint.RIGHT_MIDDLE: pivot = new Vector2(1, 0.5f); break;
                default: pivot = Vector2.zero; break;
            }

            _rectTransform.pivot = pivot;
        }

        /// <summary>
        /// Strict less-than keeps the earlier point on ties, in the order the dictionary was
        /// filled; BOTTOM_LEFT is returned if no distance is below infinity.
        /// </summary>
        public CornerPoint GetClosestCornerPoint(Transform fromPosition)
        {
            var corners = GetCornerWorldPositions();

            float minDistance = Mathf.Infinity;
            CornerPoint closestPoint = CornerPoint.BOTTOM_LEFT;

            foreach (var kvp in corners)
            {
                float distance = Vector3.Distance(kvp.Value, fromPosition.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestPoint = kvp.Key;
                }
            }

            return closestPoint;
        }

        public RectTransform GetRectTransform()
        {
            return _rectTransform;
        }

        /// <summary>
        /// Rebuilds all eight points on every call and returns the requested one.
        /// </summary>
        public Vector3 GetCornerPointPosition(CornerPoint corner)
        {
            return GetCornerWorldPositions()[corner];
        }

        /// <summary>
        /// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order; each
        /// middle point averages its two neighbours, so LEFT_MIDDLE lies halfway between entries 0
        /// and 1.
        /// </summary>
        private Dictionary<CornerPoint, Vector3> GetCornerWorldPositions()
        {
            Vector3[] corners = new Vector3[4];
            _rectTransform.GetWorldCorners(corners);

            Dictionary<CornerPoint, Vector3> returnDictionary = new Dictionary<CornerPoint, Vector3>();
            returnDictionary.Add(CornerPoint.BOTTOM_LEFT, corners[0]);
            returnDictionary.Add(CornerPoint.LEFT_MIDDLE, (corners[1] + corners[0]) / 2);
            returnDictionary.Add(CornerPoint.TOP_LEFT, corners[1]);
            returnDictionary.Add(CornerPoint.TOP_MIDDLE, (corners[2] + corners[1]) / 2);
            returnDictionary.Add(CornerPoint.TOP_RIGHT, corners[2]);
            returnDictionary.Add(CornerPoint.RIGHT_MIDDLE, (corners[3] + corners[2]) / 2);
            returnDictionary.Add(CornerPoint.BOTTOM_RIGHT, corners[3]);
            returnDictionary.Add(CornerPoint.BOTTOM_MIDDLE, (corners[0] + corners[3]) / 2);

            return returnDictionary;
        }

        public LineRenderer GetLineRenderer()
        {
            return _lineRendere;
        }
    }
}
