using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a grid where an element's width will be used to calculate the cell size.
    /// </summary>
    public sealed class GridLayoutWidthConstraint : UIBehaviour, ILayoutElement, IInvalidableLayout
    {
        /// <summary>
        ///     The grid to be constrained.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField, Tooltip("The grid to be constrained."), Required] 
        private GridLayoutGroup _grid;

        /// <inheritdoc />
        public float minWidth { get; }

        /// <inheritdoc />
        public float minHeight => (_grid.GetComponent<RectTransform>()).rect.height;

        /// <inheritdoc />
        public float preferredWidth { get; }

        /// <inheritdoc />
        public float preferredHeight { get; }

        /// <inheritdoc />
        public float flexibleWidth { get; }

        /// <inheritdoc />
        public float flexibleHeight { get; }

        /// <inheritdoc />
        public int layoutPriority { get; } = 1;

        /// <inheritdoc />
        public void CalculateLayoutInputHorizontal()
        {
        }

        /// <inheritdoc />
        public void CalculateLayoutInputVertical()
        {
        }

        /// <inheritdoc />
        public void InvalidateLayout()
        {
            // Marks this element's rect for rebuild on the next layout pass.
            LayoutRebuilder.MarkLayoutForRebuild((RectTransform) this.transform);
        }

        /// <summary>
        ///     Called whenever the dimensions of the rect transform change.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            // Only grids with a fixed column count are resized. Other constraint modes keep their
            // configured cell size.
            if (_grid.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                return;
            }

            // The cell size is copied, the width is changed, and the value is written back because
            // it is a struct.
            var cellSize = _grid.cellSize;
            var constraint = _grid.constraintCount;
            var width = ((RectTransform) transform).rect.width;
            // Account for grid spacing.
            width -= (constraint - 1) * _grid.spacing.x;
            width /= constraint;
            // Only the cell width changes. The height is kept from the grid's configured value.
            cellSize.x = width;
            _grid.cellSize = cellSize;
        }
    }
}
