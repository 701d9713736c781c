/*
 * Contract for teleportation that sets activation, the requesting controller side, whether
 * rotation is allowed, the mode and the layer mask. It also reads a thumbstick's rotation
 * direction for a given side.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_TeleportationProvider : I_ALRAREL_XR_Element
    {
        public void SetActivated(bool activated);
        public void SetRequestFromControllerSide(ALRAREL_XR_Hand.Side side);
        public void SetRotationEnabled(bool enable);
        public void SetTeleportationMode(ALRAREL_XR_TeleportationProvider.TeleportationMode teleportationMode);
        /// <summary>
        /// This is the toolkit's InteractionLayerMask, not the physics LayerMask used by
        /// SetRaycastLayerMask.
        /// </summary>
        public void SetTeleportationLayerMask(InteractionLayerMask teleportationLayerMask);
        public bool GetRotationEnabled();
        public Vector2 GetThumbstickRotationDirection(ALRAREL_XR_Hand.Side thumbstickSide);
    }
}
