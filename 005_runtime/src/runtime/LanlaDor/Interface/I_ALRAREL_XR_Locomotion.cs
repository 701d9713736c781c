/*
 * Contract for locomotion settings that picks the locomotion type and the backwards mode. It
 * exposes the teleportation provider, the toolkit's ActionBasedSnapTurnProvider and the step-back
 * element.
 */
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Locomotion : I_ALRAREL_XR_Element
    {
        public void SetLocomotionType(ALRAREL_XR_Locomotion.LocomotionType type);
        /// <summary>
        /// The setter is named SetBackwardsMode while the getter is GetTeleportationBackwardsMode;
        /// both use the same BackwardsMode type.
        /// </summary>
        public void SetBackwardsMode(ALRAREL_XR_Locomotion.BackwardsMode mode);
        public ALRAREL_XR_Locomotion.LocomotionType GetLocomotionType();
        public ALRAREL_XR_Locomotion.BackwardsMode GetTeleportationBackwardsMode();

        public I_ALRAREL_XR_TeleportationProvider GetTeleportationProvider();
        public ActionBasedSnapTurnProvider GetSnapTurnProvider();
        public I_ALRAREL_XR_StepBack GetStepBack();
    }
}
