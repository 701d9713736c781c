/*
 * Data model of a table: header columns, a row list that can be cleared, and a cell count.
 */
using System.Collections.Generic;

namespace ALRAREL
{
    public interface ITable
    {
        void AddRow(ITableRow row);
        void ClearRows();

        List<ITableRow> GetRows();
        List<TableHeader> GetHeader();
        int GetCellCount();
    }
}
