/*
 * Places a rectangular hotspot frame on the canvas. It stretches its RectTransform between two
 * normalized anchor points and keeps the prefab's own sizeDelta as padding around that area.
 * Instances are cloned from a template and reparented through the ITransformChild and
 * IInstantiable members.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a <see cref="IWorkflowHotspotFrame"/> present in the UI canvas.
    /// </summary>
    public sealed class WorkflowHotspotFrameView : WorkflowHotspotViewBase, IWorkflowHotspotFrame, IInstantiable<WorkflowHotspotFrameView>, ITransformChild
    {
        /// <summary>
        /// The sizeDelta captured from the prefab in OnAwake, reapplied after every resize.
        /// </summary>
        private Vector2 _sizeDelta;

        #region IWorkflowHotspotFrame Methods

        public void AttachTo(Transform parent)
        {
            transform.SetParent(parent);
        }

        public WorkflowHotspotFrameView Instantiate()
        {
            return Instantiate(this);
        }

        public void SetDimensions(Vector2 position, Vector2 size)
        {
            var rect = GetComponent<RectTransform>();

            // Example: position (0.2, 0.3) and size (0.4, 0.1) give a bottom-left anchor of (0.2,
            // 0.6) through SetPosition's y flip, then an anchorMax of (0.6, 0.7). SetPosition must
            // run first because it sets both anchors to one point and activates the object.
            SetPosition(new Vector2(position.x, position.y + size.y));
            rect.anchorMax = new Vector2(position.x + size.x, 1 - position.y);
            rect.sizeDelta = _sizeDelta;
        }

        #endregion

        #region Protected Methods

        protected override void OnAwake()
        {
            _sizeDelta = GetComponent<RectTransform>().sizeDelta;
        }

        #endregion
    }
}
