/*
 * Top-level contract that switches XR on or off, sets the UI interaction threshold and the
 * teleport and interaction layer masks, and hands out the headset, controllers, hands and
 * locomotion.
 */
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public interface I_LanlaDor : I_ALRAREL_XR_Element
    {
        public void ActivateXR(bool activate, bool logErrors = true);
        public void SetUIInteractionThreshold(float uiInteractionThreshold);
        public I_ALRAREL_XR_Headset GetHeadset();
        public I_ALRAREL_XR_Controller GetController(ALRAREL_XR_Hand.Side side);
        public I_ALRAREL_XR_Hand GetHand(ALRAREL_XR_Hand.Side side);

        public I_ALRAREL_XR_Locomotion GetLocomotion();

        /// <summary>
        /// Unlike I_ALRAREL_XR_Origin.ShowControllerHints, the duration here cannot be null.
        /// </summary>
        public void ShowControllerHints(float durationInSecs = 10f);

        /// <summary>
        /// The teleportation mask and the interaction mask are set separately, although both are
        /// InteractionLayerMask values.
        /// </summary>
        public void SetTeleportationLayerMask(InteractionLayerMask layerMask);
        public void SetInteractionLayerMask(InteractionLayerMask layerMask);
    }
}
