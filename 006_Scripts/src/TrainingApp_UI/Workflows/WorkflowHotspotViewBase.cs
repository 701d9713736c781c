/*
 * Common base for hotspot views on a canvas. Awake records the prefab's anchoredPosition before
 * calling the subclass hook. SetPosition then pins the element to a normalized point measured from
 * the top-left and reactivates it, while Suspend clears the touch action and deactivates it. A
 * click runs the touch action, brings the element to the front and toggles its label when one is
 * set.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Provides a thin layer over interaction with <see cref="IWorkflowHotspot"/> UI elements.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class WorkflowHotspotViewBase : MonoBehaviour, IWorkflowHotspot, IPointerClickHandler, ISuspendable
    {
        #region Inspector Fields

        #region References

        [SerializeField]
        private WorkflowHotspotLabelView _labelView;

        private WorkflowHotspotLabel _label;

        /// <summary>
        /// The offset from the anchor, taken from the prefab and reapplied on every SetPosition so
        /// that pooled instances keep it.
        /// </summary>
        private Vector2 _anchoredPosition;

        [CanBeNull]
        private System.Action _interaction;

        #endregion

        #endregion

        #region IWorkflowHotspot methods

        public void SetTouchInteraction(System.Action action)
        {
            _interaction = action;
        }

        public void SetLabel([CanBeNull] WorkflowHotspotLabel label)
        {
            // A null label leaves the label view as it is, but clicks no longer toggle it.
            _label = label;
            if (label != null)
            {
                _labelView.Setup(label);
            }
        }

        public void DestroyLabel()
        {
            _label = null;
            _labelView.ForceHide();
        }

        public void Hide()
        {
            // Only the CanvasGroup alpha changes; the object stays active and its raycast settings
            // are left as they are.
            GetComponent<CanvasGroup>().alpha = 0;
        }

        #endregion

        #region Unity Callbacks

        public void OnPointerClick(PointerEventData eventData)
        {
            _interaction?.Invoke();
            // Moving to the last sibling draws this element above the others under the same
            // parent.
            transform.SetAsLastSibling();

            //some icons will have labels, revealed upon click
            if(_label != null)
            {
                _labelView.Toggle();
            }
        }

        #endregion

        #region Protected Methods

        protected abstract void OnAwake();

        #endregion

        #region ISuspendable methods

        public void SetPosition(Vector2 position)
        {
            var rect = GetComponent<RectTransform>();

            rect.localPosition = Vector3.zero;
            rect.localRotation = Quaternion.identity;
            rect.localScale = Vector3.one;
            // Input y counts down from the top while Unity anchors count up, hence the flip:
            // position (0.25, 0.1) becomes anchor (0.25, 0.9). Both anchors share that point, so
            // the element keeps its own size.
            rect.anchorMin = new Vector2(position.x, 1 - position.y);
            rect.anchorMax = rect.anchorMin;

            rect.anchoredPosition = _anchoredPosition;
            gameObject.SetActive(true);
        }

        public void Suspend()
        {
            // Clearing the action stops a recycled hotspot from calling the previous sub-step's
            // callback.
            _interaction = null;
            gameObject.SetActive(false);
        }

        #endregion

        private void Awake()
        {
            _anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
            // Subclasses do their own setup in OnAwake, after the offset has been cached.
            OnAwake();
        }

    }
}
