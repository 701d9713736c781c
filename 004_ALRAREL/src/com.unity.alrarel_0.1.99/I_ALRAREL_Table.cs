/*
 * Declares a table contract on top of the shared element interface: a header definition, creation
 * of game objects from an ITable, checking rows, condensed layout, and listeners for row click,
 * check and hover.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
  public interface I_ALRAREL_Table : I_ALRAREL_Element
  {
    void SetColumnsResizable(bool value);
    /// <summary>
    /// Click and hover listeners receive the affected ITableRow. The check listener also receives a
    /// bool.
    /// </summary>
    void AddListenerOnRowClicked(UnityAction<ITableRow> action);
    void AddListenerOnRowChecked(UnityAction<ITableRow, bool> action);
    void AddListenerOnRowHovered(UnityAction<ITableRow> action);
    void AddListenerOnRowUnhovered(UnityAction<ITableRow> action);
    List<ALRAREL_Table.CellType> GetHeaderDefinition();
    void CreateTableGameObjects(ITable table);
    void SetAllChecked(bool value, bool ignoreListeners = false);
    /// <summary>
    /// SetChecked takes a list of rows, while SetAllChecked takes none. Both default
    /// ignoreListeners to false.
    /// </summary>
    void SetChecked(List<ITableRow> rows, bool value, bool ignoreListeners = false);
    /// <summary>
    /// updateContentSize is optional and defaults to true.
    /// </summary>
    void SetCondensed(bool condensed, bool updateContentSize = true);
  }
}
