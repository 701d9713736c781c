/*
 * A hotspot icon that adds rotation, a sprite and a hold action to the base view's click handling.
 * Pointer down sets a pressed flag, and pointer up, pointer exit or disabling clears it. While the
 * flag is set, Update calls the hold action once per frame. A click still goes through the base
 * class, so one short press may trigger both the touch action and some hold calls.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a <see cref="IWorkflowHotspotIcon"/> present in the UI canvas.
    /// </summary>
    public sealed class WorkflowHotspotIconView : WorkflowHotspotViewBase, IWorkflowHotspotIcon, IInstantiable<WorkflowHotspotIconView>, ITransformChild, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        #region References

        [SerializeField]
        private Image _sprite;

        /// <summary>
        /// The hold action; null means holding does nothing.
        /// </summary>
        private Action _interaction;

        private bool _pressed;

        #endregion

        #region IWorkflowHotspotIcon Methods

        public void SetRotation(float rotation)
        {
            // The rotation applies only to the sprite's transform around Z. The hotspot's own
            // RectTransform, which SetPosition resets, is left untouched.
            _sprite.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }

        public void SetSprite(Sprite glyph)
        {
            _sprite.sprite = glyph;
        }

        public void SetHoldInteraction([CanBeNull] Action action)
        {
            _interaction = action;
        }
        #endregion

        #region ITransformChild methods

        public WorkflowHotspotIconView Instantiate()
        {
            return Instantiate(this);
        }

        public void AttachTo(Transform parent)
        {
            transform.SetParent(parent);
        }

        #endregion

        #region IPointerUp/Down/Exit Handlers

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pressed = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _pressed = false;
        }

        #endregion

        #region Protected Methods

        protected override void OnAwake()
        {
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// The action runs once per rendered frame and receives no delta time, so it is called more
        /// often at higher frame rates.
        /// </summary>
        private void Update()
        {
            if (_pressed)
            {
                _interaction?.Invoke();
            }
        }

        /// <summary>
        /// Suspend deactivates the object, which ends up here. Clearing the flag keeps a recycled
        /// icon from resuming hold calls when it is reactivated without a pointer up.
        /// </summary>
        private void OnDisable()
        {
            _pressed = false;
        }

        #endregion

    }
}
