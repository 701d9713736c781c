/*
 * A column header is a text cell holding the title, whose cell kind is then overwritten with the
 * column's kind, plus an optional default width.
 */
using System;
using static ALRAREL.ALRAREL_Table;
using UnityEngine;

namespace ALRAREL
{
    [Serializable]
    public class TableHeader : TableCell
    {
        [SerializeField]
        public string _title;
        [SerializeField]
        public float? _defaultWidth;

        public TableHeader(string title, CellType cellType, float? defaultWidth = null) : base(title)
        {
            _title = title;
            _cellType = cellType;
            _defaultWidth = defaultWidth;
        }

        public override string ToString()
        {
            // TableCell does not override ToString, so this gives e.g. "ALRAREL.TableHeader: Name
            // [TEXT]".
            return base.ToString() + $": {_title} [{_cellType}]";
        }
    }
}
