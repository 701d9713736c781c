/*
 * Holds the header and the top-level rows of a table. Every row added must have as many cells as
 * the header has columns, a count fixed when the table is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ALRAREL
{
    [Serializable]
    public class Table : ITable
    {
        [SerializeField]
        private List<TableHeader> _header;
        private readonly int _tableCellCount;

        [SerializeField]
        private List<ITableRow> _rows = new List<ITableRow>();

        public Table(List<TableHeader> header)
        {
            Ensure.ArgumentNotNull(header, "header");
            // An empty header would give a column count of 0, so it is rejected here.
            if (header.Count == 0)
            {
                throw new ArgumentException("Header is not allowed to be empty!");
            }

            _header = header;
            _tableCellCount = _header.Count;
        }

        public Table(List<TableHeader> header, List<ITableRow> rows) : this(header)
        {
            Ensure.ArgumentNotNull(rows, "rows");

            foreach (var row in rows)
            {
                AddRow(row);
            }
        }

        public void AddRow(ITableRow row)
        {
            // Only this row's own cells are counted, not those of child rows; e.g. with 3 headers,
            // a row of 2 cells throws and nothing is added.
            var cellCount = row.GetCells().Count();
            if (cellCount != GetCellCount())
            {
                throw new ArgumentException($"Cell count of row '{cellCount}' is different than table cell count '{GetCellCount()}'!");
            }

            _rows.Add(row);
        }

        public List<ITableRow> GetRows()
        {
            // Returns the live list, so changes made through it bypass the cell count check in
            // AddRow.
            return _rows;
        }

        public List<TableHeader> GetHeader()
        {
            return _header;
        }

        public int GetCellCount()
        {
            return _tableCellCount;
        }

        public void ClearRows()
        {
            _rows.Clear();
        }
    }
}
