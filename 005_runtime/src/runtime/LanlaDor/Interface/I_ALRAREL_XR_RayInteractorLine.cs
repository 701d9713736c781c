/*
 * Ray interactor contract that adds the laser pointer, the reticle, a physics raycast layer mask,
 * ray visibility and a try-style query for the current hit.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_RayInteractorLine : I_ALRAREL_XR_BaseInteractor
    {
        public void SetLaserPointerActive(bool active);
        public bool GetLaserPointerActiv();

        public void ShowReticle(bool show);

        public void SetRaycastLayerMask(LayerMask mask);
        public void SetRayVisibility(ALRAREL_XR_RayInteractorLine.RayVisibility rayVisibility);
        /// <summary>
        /// The bool tells whether hit holds a result.
        /// </summary>
        public bool TryGetHitInfo(out RaycastHit hit);
    }
}
