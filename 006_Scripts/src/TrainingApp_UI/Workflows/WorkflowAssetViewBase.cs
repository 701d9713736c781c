/*
 * Base for workflow asset views that places hotspots over the asset. Frames and icons are taken
 * from pools into the shared hotspot container and configured there, and Hide deactivates the
 * whole view.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// The part the workflow asset views share: the hotspots placed over the asset.
    /// </summary>
    public abstract class WorkflowAssetViewBase : MonoBehaviour
    {
        #region Inspector Fields

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The container of the hotspots, spanning the asset.")]
        private RectTransform _hotspots;

        #endregion

        #region Public Methods

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void DisplayHotspotFrame(IWorkflowHotspotPool<IWorkflowHotspotFrame> pool, Vector2 position, Vector2 size,
            Action action, WorkflowHotspotLabel label, bool hidden)
        {
            var frame = pool.PlaceHotspot(_hotspots);
            frame.SetDimensions(position, size);
            frame.SetTouchInteraction(action);
            frame.SetLabel(label);
            ((Component)frame).GetComponent<CanvasGroup>().alpha = 1f;
            // The frame must be a Component carrying a CanvasGroup. Its alpha is reset to 1 before
            // the optional Hide, so an earlier fade does not carry over.
            if (hidden)
            {
                frame.Hide();
            }
        }

        public IWorkflowHotspotIcon DisplayHotspotIcon(IWorkflowHotspotPool<IWorkflowHotspotIcon> pool, Vector2 position,
            float rotation, Sprite glyph)
        {
            var icon = pool.PlaceHotspot(_hotspots);
            icon.SetPosition(position);
            icon.SetRotation(rotation);
            icon.SetSprite(glyph);
            // The icon is handed back to the caller, while a placed frame is not.
            return icon;
        }

        #endregion
    }
}
