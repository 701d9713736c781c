/*
 * Represents one row as a list of cells plus nested child rows, and gives each child that is a
 * TableRow a back-reference to this row as its parent. Child rows can be supplied at construction,
 * replaced, appended or inserted, and each of these paths adopts the children it receives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ALRAREL
{
    [Serializable]
    public class TableRow : ITableRow
    {
        private bool _useCheckbox;
        /// <summary>
        /// Set only through AdoptChild of the owning row; null marks a top-level row.
        /// </summary>
        private ITableRow _parent;

        [SerializeField]
        private List<ITableCell> _cells = new List<ITableCell>();
        /// <summary>
        /// Excluded from serialization; the list starts empty and is filled only in code.
        /// </summary>
        [NonSerialized]
        private List<ITableRow> _childrenRows = new List<ITableRow>();

        public TableRow(List<ITableCell> cells, List<ITableRow> children = null, bool useCheckbox = false)
        {
            Ensure.ArgumentNotNull(cells, "cells");
            _useCheckbox = useCheckbox;

            _cells = cells;
            if (children != null)
            {
                _childrenRows = children;
                _childrenRows.ForEach(AdoptChild);
            }
        }

        private void AdoptChild(ITableRow child)
        {
            // Other ITableRow implementations are kept as children but get no parent, since only
            // TableRow has this field.
            var row = child as TableRow;
            if (row != null)
            {
                row._parent = this;
            }
        }

        public void AddCell(ITableCell cell, int index = -1)
        {
            Ensure.ArgumentNotNull(cell, "cell");
            // An index of -1 appends; otherwise 0 up to Count is accepted, e.g. with 3 cells index
            // 3 appends and 4 throws. Table checks cell counts only in AddRow, so cells added
            // later are not checked there.
            if (index == -1)
            {
                _cells.Add(cell);
            }
            else
            {
                if (index >= 0 && index <= _cells.Count)
                {
                    _cells.Insert(index, cell);
                } else
                {
                    throw new ArgumentOutOfRangeException($"{index} out of range (0-{_cells.Count})");
                }
            }
        }

        public void SetChildrenRows(List<ITableRow> children)
        {
            Ensure.ArgumentNotNull(children, "children");
            // The given list is kept as it is, not copied, so later changes to it change the
            // children.
            _childrenRows = children;
            children.ForEach(AdoptChild);
        }

        public void AddChildrenRows(List<ITableRow> children)
        {
            Ensure.ArgumentNotNull(children, "children");
            _childrenRows.AddRange(children);
            children.ForEach(AdoptChild);
        }

        public void AddChildRow(ITableRow child, int index = -1)
        {
            Ensure.ArgumentNotNull(child, "child");
            AdoptChild(child);
            // Same index rules as AddCell.
            if (index == -1)
            {
                _childrenRows.Add(child);
            }
            else
            {
                if (index >= 0 && index <= _childrenRows.Count)
                {
                    _childrenRows.Insert(index, child);
                }
                else
                {
                    throw new ArgumentOutOfRangeException($"{index} out of range (0-{_childrenRows.Count})");
                }
            }
        }

        public List<ITableCell> GetCells()
        {
            return _cells;
        }

        public List<ITableRow> GetChildrenRows()
        {
            return _childrenRows;
        }

        public ITableRow GetParent()
        {
            return _parent;
        }

        public bool HasParent()
        {
            return _parent != null;
        }

        public bool UseCheckbox()
        {
            return _useCheckbox;
        }

        public override string ToString()
        {
            if (_cells != null)
            {
                // E.g. cells "a" and "b" give "ALRAREL.TableRow:a,b".
                return base.ToString() + ":" + string.Join(",", _cells.Select(x => x.GetValueAsString()));
            } else
            {
                return base.ToString();
            }
        }
    }
}
