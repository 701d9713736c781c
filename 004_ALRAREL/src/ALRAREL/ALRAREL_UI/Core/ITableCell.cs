/*
 * One table cell whose ALRAREL_Table.CellType tells which getter applies: text, bool, int with an
 * int-to-name enum map, or sprites. Setters exist only for string, bool and sprite lists, and the
 * cell can be made read-only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ALRAREL
{
    public interface ITableCell
    {
        ALRAREL_Table.CellType GetCellType();

        string GetValueText();
        bool GetValueBool();
        int GetValueInt();
        IDictionary<int, string> GetEnumDefinition();
        List<Sprite> GetValueImages();

        void SetValue(string value);
        void SetValue(bool value, string name = "");
        void SetValue(List<Sprite> value);
        void SetReadOnly(bool readOnly);
        bool IsReadOnly();
        string GetValueAsString();
    }
}
