/*
 * Declares a toggle button contract with a bool value, text, a disabled state and bool listeners.
 */
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_ToggleButton : I_ALRAREL_Element
    {
        void AddListener(UnityAction<bool> action);
        bool GetValue();
        void SetText(string text);
        /// <summary>
        /// ignoreListeners is optional and defaults to false.
        /// </summary>
        void SetToggled(bool toggled, bool ignoreListeners = false);
        void SetDisabled(bool disabled);
    }
}
