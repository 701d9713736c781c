/*
 * Contract for the headset device that adds the camera, the XR origin object, reading and
 * adjusting user height, and moving to a position.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Headset : I_ALRAREL_XR_BaseDevice
    {
        public void SetAdditionalHeightAdjustment(float additionalHeightAdjustment);
        public void MoveToPosition(Vector3 position);
        public float GetCurrentVRUserHeight();
        public Camera GetCamera();
        public GameObject GetXROriginGameObject();
        public void UpdateDisplaySubsystemInformation(bool deactivateHeadsetOnNoAwareness = false);
    }
}
