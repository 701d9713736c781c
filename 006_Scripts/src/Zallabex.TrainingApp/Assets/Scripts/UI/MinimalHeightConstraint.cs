/*
 * Layout element that reports only a minimum height, taken from a chosen child's current rect, so
 * layout groups keep this object at least as tall as that child.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A layout element implementation that ensures minimum fill based on the child transform.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class MinimalHeightConstraint : MonoBehaviour, ILayoutElement, IInvalidableLayout
    {
        [SerializeField, ChildGameObjectsOnly, Required]
        private RectTransform _childTransform;

        #region ILayoutElement

        /// <summary>
        /// These getter-only auto-properties have no initializer, so they all report 0.
        /// </summary>
        public float minWidth { get; }

        public float preferredWidth { get; }

        public float flexibleWidth { get; }

        /// <summary>
        /// Read on each layout pass; a child 240 units tall yields a minimum height of 240.
        /// </summary>
        public float minHeight => _childTransform.rect.height;

        public float preferredHeight { get; }

        public float flexibleHeight { get; }

        public int layoutPriority { get; }

        public void CalculateLayoutInputHorizontal()
        {
        }

        public void CalculateLayoutInputVertical()
        {
        }

        #endregion

        /// <summary>
        /// Call this after the child's size changes so the parent layout reads the new minimum.
        /// </summary>
        public void InvalidateLayout()
        {
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }
    }
}
