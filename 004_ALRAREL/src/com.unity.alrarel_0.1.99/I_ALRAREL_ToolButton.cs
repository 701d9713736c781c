/*
 * Declares a tool button contract on top of the shared element interface. It joins toggle and
 * disabled state, text and a sprite icon, and a list of ToolOption entries, one of which is
 * current by index. Getters report the option list, the current index and the index of a given
 * option. Three listener kinds cover bool changes, pointer clicks and option-selection changes.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    public interface I_ALRAREL_ToolButton : I_ALRAREL_Element
    {
        bool HasMultipleToolOptions();
        bool IsToggled();
        bool IsDisabled();

        string GetText();
        Sprite GetSprite();
        int GetIndexOf(ALRAREL_ToolButton.ToolOption option);
        int GetCurrentIndex();
        List<ALRAREL_ToolButton.ToolOption> GetToolOptions();

        void SetText(string text);
        void SetToolIcon(Sprite sprite);
        void SetToolIconColor(Color color);
        void SetToggled(bool toggled, bool ignoreListeners = false);
        void SetDisabled(bool disabled);
        void SetToggleGroup(ToggleGroup toggleGroup);
        void SetCanBeToggled(bool canBeToggled);

        /// <summary>
        /// selectedIndex defaults to 0, ignoreListeners to false and mode to OptionMode.PALETTE, so
        /// a call with only the list uses those values.
        /// </summary>
        void SetToolOptions(List<ALRAREL_ToolButton.ToolOption> options, int selectedIndex = 0, bool ignoreListeners = false, ALRAREL_ToolButton.OptionMode mode = ALRAREL_ToolButton.OptionMode.PALETTE);
        /// <summary>
        /// This setter selects a single option by its index in the current option list.
        /// </summary>
        void SetToolOption(int index, bool ignoreListeners = false);
        void SetPreserveAspect(bool preserve);

        /// <summary>
        /// The first listener takes a bool, the pointer-click listener takes no arguments, and the
        /// selection listener receives the chosen ToolOption.
        /// </summary>
        void AddListener(UnityAction<bool> action);
        void AddListenerToPointerClicked(UnityAction actionClicked);
        void AddListenerOnSelectionChanged(UnityAction<ALRAREL_ToolButton.ToolOption> action);
    }
}
