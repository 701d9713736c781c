using System;
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// A ContentSizeFitter that also caps the fitted width or height. A maximum of zero or less
    /// disables the cap on that axis.
    /// </summary>
    [AddComponentMenu("Layout/Content Size Fitter With Max", 141)]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    
    public class ContentSizeFitterWithMax : ContentSizeFitter
    {
        [NonSerialized]
        private RectTransform m_Rect;
    
        private RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                {
                    // The rect is cached on first use. The calls below read m_Rect as an argument,
                    // which is safe only because the receiver is evaluated first and fills it.
                    m_Rect = GetComponent<RectTransform>();
                }
                return m_Rect;
            }
        }
    
        [SerializeField] private float m_MaxWidth = -1;
        [SerializeField] private float m_MaxHeight = -1;
    
        /// <summary>
        /// The width to clamp the element to. Use -1 for disabled.
        /// </summary>
        public float maxWidth
        {
            get { return m_MaxWidth;  }
            set { m_MaxWidth = value; }
        }
    
        /// <summary>
        /// The height to clamp the element to. Use -1 for disabled.
        /// </summary>
        public float maxHeight
        {
            get { return m_MaxHeight;  }
            set { m_MaxHeight = value; }
        }
    
        /// <summary>
        /// Calculate and apply the horizontal component of the size to the RectTransform
        /// </summary>
        public override void SetLayoutHorizontal()
        {
            base.SetLayoutHorizontal();
            
            // The base fitter has already applied the fitted size. This overwrites it with the
            // smaller of fit and cap, so a preferred 500 with a max of 300 gives 300.
            // Unconstrained fit is left untouched.
            if (maxWidth > 0f)
            {
                if (horizontalFit == FitMode.MinSize)
                {
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(LayoutUtility.GetMinSize(m_Rect, 0), maxWidth));
                }
                else if (horizontalFit == FitMode.PreferredSize)
                {
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(LayoutUtility.GetPreferredSize(m_Rect, 0), maxWidth));
                }
            }
        }
    
        /// <summary>
        /// Calculate and apply the vertical component of the size to the RectTransform
        /// </summary>
        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();
            
            // Same rule as the horizontal axis, using axis index 1.
            if (maxHeight > 0f)
            {
                if (verticalFit == FitMode.MinSize)
                {
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Min(LayoutUtility.GetMinSize(m_Rect, 1), maxHeight));
                }
                else if (verticalFit == FitMode.PreferredSize)
                {
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Min(LayoutUtility.GetPreferredSize(m_Rect, 1), maxHeight));
                }
            }
        }
    }
}
