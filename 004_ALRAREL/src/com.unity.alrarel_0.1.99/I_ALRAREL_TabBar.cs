/*
 * Declares a tab bar contract on top of the shared element interface, which handles tabs by their
 * string label and reports selection to listeners that take a string.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_TabBar : I_ALRAREL_Element
    {
        void SetCurrentTab(string label);
        bool HasTab(string label);
        void SetTabEnabled(string name, bool active);
        void SetSize(ALRAREL_TabBar.SizeMode sizeMode);
        void SetAlignment(ALRAREL_TabBar.Alignment alignment);
        /// <summary>
        /// AddNewTab takes one info and returns one tab button. SetTabs takes a list of infos and
        /// returns a list of tab buttons.
        /// </summary>
        I_ALRAREL_TabButton AddNewTab(ALRAREL_TabButton.TabButtonInfo info);
        List<I_ALRAREL_TabButton> SetTabs(List<ALRAREL_TabButton.TabButtonInfo> info);
        void ClearTabButtons();

        void AddListener(UnityAction<string> action);
        List<string> GetTabLabelList();
        void SortTabsByName();
        /// <summary>
        /// Ordering is controlled by SortTabsByName and by SetTabAsLast, which moves one tab, named
        /// by its label, to the end.
        /// </summary>
        void SetTabAsLast(string label);
        string GetSelectedTabLabel();
    }
}
