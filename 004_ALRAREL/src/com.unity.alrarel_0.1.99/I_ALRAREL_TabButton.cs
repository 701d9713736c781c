/*
 * Declares a tab button contract on top of the shared element interface: toggled and disabled
 * state, width and height, label and short-description getters, and bool listeners.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    public interface I_ALRAREL_TabButton : I_ALRAREL_Element
    {
        void SetToggled(bool enabled, bool ignoreListeners = false);
        void SetWidth(float width);
        void SetHeight(float height);
        bool IsSelected();

        void AddListener(UnityAction<bool> action);
        
        string GetLabel();
        string GetShortDescriptionText();

        void SetDisabled(bool disabled);
        bool IsDisabled();
        /// <summary>
        /// Alignment takes TextMeshPro's TextAlignmentOptions, and grouping takes a Unity UI
        /// ToggleGroup.
        /// </summary>
        void SetAlignment(TMPro.TextAlignmentOptions alignment);
        void SetToggleGroup(ToggleGroup group);
    }
}
