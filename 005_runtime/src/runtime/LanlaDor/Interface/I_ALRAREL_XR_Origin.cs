/*
 * Contract for the XR origin that gives the headset, and the hands and controllers by side. It
 * shows controller hints and updates device information from an InputDevice.
 */
using UnityEngine.XR;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Origin
    {
        public I_ALRAREL_XR_Headset GetHeadset();
        public I_ALRAREL_XR_Hand GetHand(ALRAREL_XR_Hand.Side side);
        public I_ALRAREL_XR_Controller GetController(ALRAREL_XR_Hand.Side side);
        /// <summary>
        /// The duration here is nullable and defaults to 10.
        /// </summary>
        public void ShowControllerHints(float? durationInSecs = 10f);

        public void UpdateDeviceInformationDependingOnType(InputDevice device);
    }
}
