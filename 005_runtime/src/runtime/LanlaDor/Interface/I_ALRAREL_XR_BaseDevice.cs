/*
 * Contract for a device element that reports whether it is present and lets callers listen for
 * active-and-aware changes and for manufacturer and name updates.
 */
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_BaseDevice : I_ALRAREL_XR_Element
    {
        public bool IsPresent();
        public void AddListenerOnActiveAndAware(UnityAction<bool> action);
        public void RemoveListenerOnActiveAndAware(UnityAction<bool> action);
        public void AddListenerOnDeviceManufacturerAndNameUpdated(UnityAction<string, string> action);
    }
}
