using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Controller that keeps the size of recttransform and parent in sync
    /// </summary>
    [ExecuteInEditMode]
    public class ALRAREL_CardWithImage_ImageSizeController : MonoBehaviour
    {
        private float oldWidth;
        private float oldHeight;
        private bool rectIsInitialized;
        private RectTransform parentRectTransform;
        private RectTransform rectTransform;
        private LayoutElement layoutElement;

        #region Unity Methods
        private void Awake()
        {
            rectTransform = this.GetComponent<RectTransform>();
            layoutElement = GetComponent<LayoutElement>();
            parentRectTransform = transform.parent.GetComponent<RectTransform>();

            // In edit mode the rect can still be zero at Awake. Initialization is then deferred to
            // Update.
            if (RectHasValueableData(rectTransform) && !rectIsInitialized)
            {
                InitializeOldData();
            }
        }

        private void Update()
        {
            // Check to prevent unnecessary calculations
            if (transform.hasChanged)
            {
                if (rectTransform != null && layoutElement != null && parentRectTransform != null)
                {

                    if (RectHasValueableData(rectTransform) && !rectIsInitialized)
                    {
                        InitializeOldData();
                    }
                    UpdateTransforms();
                }
                // Reset on every pass, even when references are missing, so the next frame reacts
                // only to new transform changes.
                transform.hasChanged = false;

            }
        }
        #endregion

        /// <summary>
        /// Updates the parent size when the rect size of the recttransform changes
        /// </summary>
        private void UpdateTransforms()
        {
            // Only check once for widths because Image widths are fixed
            if (oldWidth != rectTransform.rect.width)
            {
                // Example: height goes from 200 to 260 → the parent's sizeDelta.y grows by 60, and
                // the layout min and preferred heights become 260.
                var sizeDeltaRelatedToHeightDelta = rectTransform.rect.height - oldHeight;
                parentRectTransform.sizeDelta += new Vector2(0f, sizeDeltaRelatedToHeightDelta);
                layoutElement.preferredHeight = rectTransform.rect.height;
                layoutElement.minHeight = rectTransform.rect.height;
            }
            // Stored on every pass so the next delta is measured from the current size.
            oldWidth = rectTransform.rect.width;
            oldHeight = rectTransform.rect.height;
        }

        /// <summary>
        /// Asserts that the rect is initialized at runtime
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        private bool RectHasValueableData(RectTransform rectTransform)
        {
            // Rect is not initialized if the rect data is equal to unity defaults.
            if (rectTransform.rect == Rect.zero)
            {
                return false;
            }
            return true;
        }

        private void InitializeOldData()
        {
            oldWidth = rectTransform.rect.width;
            oldHeight = rectTransform.rect.height;
            rectIsInitialized = true;
        }
    }
}
