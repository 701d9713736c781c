/*
 * Contract for a reticle that stores a rotation target GameObject and the hand it belongs to, each
 * with a getter and a setter.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Reticle : I_ALRAREL_XR_Element
    {
        public GameObject GetRotationTarget();
        public void SetRotationTarget(GameObject target);

        public void SetHand(I_ALRAREL_XR_Hand hand);
        public I_ALRAREL_XR_Hand GetHand();
    }
}
