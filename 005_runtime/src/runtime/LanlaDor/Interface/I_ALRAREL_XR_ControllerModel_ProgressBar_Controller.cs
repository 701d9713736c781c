/*
 * Contract for a progress bar controller that stores ButtonInfo entries keyed by button name. It
 * looks entries up by usage name and refreshes the hold-interaction listeners for an XR input
 * device.
 */
using System.Collections.Generic;
using UnityEngine.XR;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerModel_ProgressBar_Controller : I_ALRAREL_XR_Element
    {
        public void SetButtonnameButtoninfoDictionary(Dictionary<string, ALRAREL_XR_ControllerModel_ProgressBar_Controller.ButtonInfo> dictionary);
        /// <summary>
        /// Follows the try pattern: the bool return tells whether an entry was found for usageName.
        /// </summary>
        public bool TryGetButtonInfoByUsageName(string usageName, out ALRAREL_XR_ControllerModel_ProgressBar_Controller.ButtonInfo buttonInfo);
        public void UpdateListenersForHoldInteraction(InputDevice device);
    }
}
