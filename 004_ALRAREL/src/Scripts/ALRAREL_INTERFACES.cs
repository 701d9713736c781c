/*
 * Declares what a table element offers callers: the cell type of each column, subscriptions to row
 * click, check, hover and unhover events, and setting the check state of given rows or of all
 * rows.
 */
using UnityEngine.Events;
using static ALRAREL.ALRAREL_Table;
using System.Collections.Generic;

namespace ALRAREL
{
    public interface I_ALRAREL_Table : I_ALRAREL_Element
    {
        List<CellType> GetHeaderDefinition();
        void AddListenerOnRowClicked(UnityAction<ITableRow> action);
        void AddListenerOnRowChecked(UnityAction<ITableRow, bool> action);
        void AddListenerOnRowHovered(UnityAction<ITableRow> action);
        void AddListenerOnRowUnhovered(UnityAction<ITableRow> action);

        void SetChecked(List<ITableRow> rows, bool value, bool ignoreListeners = false);
        void SetAllChecked(bool value, bool ignoreListeners = false);
    }
}
