using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_Divider : ALRAREL_Element, I_ALRAREL_Divider
    {
        [SerializeField]
        Spacing _spacing;

        /// <summary>
        /// The full thickness of the divider along the parent layout axis. Every Spacing value has
        /// an entry, so the lookups below always find a key.
        /// </summary>
        internal Dictionary<Spacing, float> _spacingSizes = new()
        {
            { Spacing.S, 8},
            { Spacing.M, 16},
            { Spacing.L, 24},
            { Spacing.XL, 48}
        };

        internal LayoutElement _dividerLineLayoutElement;
        Image _dividerImage;
        internal RectTransform _rectTransform;
        HorizontalLayoutGroup _layoutGroup;
        ContentSizeFitter _contentSizeFitter;

        /// <summary>
        /// Create UI composition independent of current property values. Get necessary component references.
        /// </summary>
        public override void SetupUI()
        {
            _dividerLineLayoutElement = transform.GetChild(0).GetComponent<LayoutElement>();
            _dividerImage = transform.GetChild(0).GetComponent<Image>();
            _rectTransform = GetComponent<RectTransform>();
            _layoutGroup = GetComponent<HorizontalLayoutGroup>();
            _contentSizeFitter = GetComponent<ContentSizeFitter>();
        }

        void OnValidate()
        {
            InitializeUI();
        }

        public enum Orientation
        {
            HORIZONTAL,
            VERTICAL
        }
        public enum Spacing
        {
            S,
            M,
            L,
            XL
        }

        /// <summary>
        /// Apply UI property values, use from setter methods e.g. SetTitle(...). Independent of current UI composition (may be called repeatedly without problem).
        /// </summary>
        public override void InitializeUI()
        {
            // Before SETUP the component references are null. OnValidate can reach this early, so
            // it returns.
            if (_uiState < UIState.SETUP)
            {
                return;
            }
            float spacingSize = _spacingSizes[_spacing];
            Orientation orientation = GetOrientationFromParentLayout();
            AdjustTransform(spacingSize, orientation);
        }


        /// <summary>
        /// Set size of divider corresponding to current state and parent layout (size, margins, orientation)
        /// </summary>
        void AdjustTransform(float spacingSize, Orientation orientation)
        {
            _layoutGroup.childControlWidth = true;
            _layoutGroup.childControlHeight = true;

            // calculate margin according to layout group of parent (padding)
            int margin = (int)(spacingSize - GetSpacingDefinedByParentLayout()); // using full spacing would yield equally sized padding and spacing
            if (margin < 0)
            {
                Debug.LogWarning($"Divider padding can't be applied. Parent '{transform.parent}' padding is too high!");
            }
            // Negative margins are clamped to 0, so a divider in a parent with large spacing is
            // just the bare line.
            margin = Mathf.Max(margin, 0);

            // applying padding
            if (orientation == Orientation.VERTICAL)
            {
                _layoutGroup.padding.left = margin;
                _layoutGroup.padding.right = margin;
                _layoutGroup.padding.top = 0;
                _layoutGroup.padding.bottom = 0;
            }
            else
            {
                _layoutGroup.padding.left = 0;
                _layoutGroup.padding.right = 0;
                _layoutGroup.padding.top = margin;
                _layoutGroup.padding.bottom = margin;
            }

            // adjust divider line according to orientation
            _dividerLineLayoutElement.minWidth = orientation == Orientation.VERTICAL ? 1 : -1;
            _dividerLineLayoutElement.minHeight = orientation == Orientation.HORIZONTAL ? 1 : -1;

            // adjust divider root rect transform (so it applies to layout)
            Vector2 sizeDelta = GetSizeOfParentRect();
            if (orientation == Orientation.VERTICAL)
            {
                sizeDelta.x = spacingSize;
            }
            else
            {
                sizeDelta.y = spacingSize;
            }
            _rectTransform.sizeDelta = sizeDelta;

            // content size fitter fits size to layout group content
            _contentSizeFitter.horizontalFit = orientation == Orientation.VERTICAL ? ContentSizeFitter.FitMode.MinSize : ContentSizeFitter.FitMode.Unconstrained;
            _contentSizeFitter.verticalFit = orientation == Orientation.HORIZONTAL ? ContentSizeFitter.FitMode.MinSize : ContentSizeFitter.FitMode.Unconstrained;

            if (transform.parent != null)
            {
                // Rebuilds the parent so siblings move to the new divider size in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
            }
        }

        Vector2 GetSizeOfParentRect()
        {
            if (transform.parent == null)
            {
                Debug.LogWarning("Can't evaluate spacing of parent layout as there is no parent!");
                return Vector2.zero;
            }
            RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
            return parentRect.sizeDelta;
        }

        /// <summary>
        /// Get orientation of parent layout, if layout group is missing, horizontal orientation is assumed as a fallback
        /// </summary>
        Orientation GetOrientationFromParentLayout()
        {
            if (transform.parent == null)
            {
                Debug.LogWarning("Can't evaluate orientation of parent layout as there is no parent!");
                return Orientation.HORIZONTAL;
            }
            HorizontalLayoutGroup horizontalLayoutGroup = transform.parent.GetComponent<HorizontalLayoutGroup>();
            VerticalLayoutGroup verticalLayoutGroup = transform.parent.GetComponent<VerticalLayoutGroup>();
            // A horizontal parent stacks children side by side, so the divider must be a vertical
            // line. A horizontal layout group is checked first.
            if (horizontalLayoutGroup != null)
            {
                return Orientation.VERTICAL;
            }
            if (verticalLayoutGroup != null)
            {
                return Orientation.HORIZONTAL;
            }

            Debug.LogWarning("Can't evaluate orientation of parent layout as there is not layout group in parent!");
            return Orientation.HORIZONTAL;
        }

        /// <summary>
        /// Gets spacing size defined by parent layout group, returns 0 if spacing is not defined in layout group
        /// </summary>
        float GetSpacingDefinedByParentLayout()
        {
            if (transform.parent == null)
            {
                Debug.LogWarning("Can't evaluate spacing of parent layout as there is no parent!");
                return 0;
            }
            HorizontalLayoutGroup horizontalLayoutGroup = transform.parent.GetComponent<HorizontalLayoutGroup>();
            VerticalLayoutGroup verticalLayoutGroup = transform.parent.GetComponent<VerticalLayoutGroup>();

            float parentSpacing = 0;
            if (horizontalLayoutGroup != null)
            {
                parentSpacing = horizontalLayoutGroup.spacing;
            }
            if (verticalLayoutGroup != null)
            {
                parentSpacing = verticalLayoutGroup.spacing;
            }
            return parentSpacing;
        }

        /// <summary>
        /// Set spacing size of divider
        /// </summary>
        public void SetSpacing(Spacing spacing)
        {
            _spacing = spacing;
            // Same SETUP gate as InitializeUI. Before setup only the value is stored and applied
            // on the next InitializeUI.
            if (_uiState >= UIState.SETUP)
            {
                float spacingSize = _spacingSizes[_spacing];
                Orientation orientation = GetOrientationFromParentLayout();
                AdjustTransform(spacingSize, orientation);
            }
        }

        /// <summary>
        /// Get spacing size of divider
        /// </summary>
        public Spacing GetSpacing() => _spacing;

        public override void SetColors(SchemeType scheme)
        {
            Color color = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            color.a = Colors.Opacity6;
            // The null check lets colors be set before SetupUI without throwing. The color is then
            // not stored anywhere, so it has to be set again after setup.
            if (_dividerImage != null)
            {
                _dividerImage.color = color;
            }
        }
    }
}
