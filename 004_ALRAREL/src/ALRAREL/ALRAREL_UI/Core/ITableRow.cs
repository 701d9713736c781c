/*
 * A table row holding cells and child rows, so rows form a tree with a parent link. The add
 * methods take an optional position index that defaults to -1.
 */
using System.Collections.Generic;

namespace ALRAREL
{
    public interface ITableRow
    {
        void AddCell(ITableCell cell, int index = -1);
        void AddChildRow(ITableRow child, int index = -1);
        void AddChildrenRows(List<ITableRow> children);
        List<ITableRow> GetChildrenRows();
        List<ITableCell> GetCells();
        void SetChildrenRows(List<ITableRow> children);

        bool HasParent();
        ITableRow GetParent();
        
        bool UseCheckbox();
    }
}
