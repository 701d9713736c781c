/*
 * Contract for an interactor element that can be switched on or off, filtered by an interaction
 * layer mask, and asked for its selected interactables and the hand it belongs to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_BaseInteractor : I_ALRAREL_XR_Element
    {
        public void SetInteractorActive(bool active);
        public void SetInteractionLayerMask(InteractionLayerMask mask);
        /// <summary>
        /// Returns a single interactable, while GetInteractablesSelected returns them all as a
        /// list.
        /// </summary>
        public IXRSelectInteractable GetFirstInteractableSelected();
        public List<IXRSelectInteractable> GetInteractablesSelected();
        public bool GetInteractorActive();
        public I_ALRAREL_XR_Hand GetHand();

        /// <summary>
        /// Callers are warned to move to GetFirstInteractableSelected; unlike that method, this one
        /// returns the concrete XRBaseInteractable type.
        /// </summary>
        [System.Obsolete("This method is deprecated, please use GetFirstInteractableSelected() instead.")]
        public XRBaseInteractable GetSelectTarget();
    }
}
