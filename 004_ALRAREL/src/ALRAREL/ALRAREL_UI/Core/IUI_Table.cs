/*
 * View-side counterparts of the table model. IUI_Table renders the ITable passed to SetTable and
 * exposes the header and body rows, fonts, colors and width handling. IUI_TableRow wraps one
 * ITableRow, returned by GetTableRow, and carries click, hover and check listeners, padding,
 * indentation and collapse state. IUI_TableCell covers cell width, font, indent block, collapse
 * button and checkbox. All three are internal, so only this assembly can implement or call them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    internal interface IUI_Table
    {
        void SetTable(ITable table);
        void SetDefaultTableWidth();

        Transform GetMainTableTransform();
        Transform GetContentTransform();

        float GetTotalWidth();
        void SetFonts(Font headerFont, Font rowFont);
        /// <summary>
        /// Header dividers and body dividers take separate colors, while the ColorBlock supplies
        /// the row's state colors in the form Unity selectables use.
        /// </summary>
        void SetColors(Color dividerColorHeader, Color dividerColor, ColorBlock rowColor);

        List<IUI_TableRow> GetUIRows();
        IUI_TableRow GetHeaderRow();

        int GetRowHorizontalPadding();

        void SetColumnsResizable(bool value);
        void SetHorizontalCondensed(bool horitontalCondensed);
    };

    internal interface IUI_TableCell
    {
        void AddListenerOnClicked(UnityEngine.Events.UnityAction action);
        GameObject AddCollapseButton(bool collapsed);
        void UpdateValue();
        int GetMinimumWidth();

        float GetWidth();
        void SetWidth(float width);
        void SetFont(Font font);
        void AddIndentBlock();
        void SetIndentBlockWidth(int indentWidth);

        /// <summary>
        /// Returns the created checkbox as I_ALRAREL_Checkbox, the same interface that standalone
        /// checkboxes expose.
        /// </summary>
        I_ALRAREL_Checkbox AddCheckbox(bool active);
        void SetCollapseButtonInvisible();
        void SetCheckboxInvisible();
    }

    internal interface IUI_TableRow
    {
        void AddListenerOnClicked(UnityEngine.Events.UnityAction<ITableRow> action);
        /// <summary>
        /// Two check overloads: one hands listeners the data row, the other hands them the UI row.
        /// </summary>
        void AddListenerOnChecked(UnityEngine.Events.UnityAction<ITableRow, bool> action);
        void AddListenerOnChecked(UnityEngine.Events.UnityAction<IUI_TableRow, bool> action);
        void AddListenerOnHover(UnityEngine.Events.UnityAction<ITableRow> action);
        void AddListenerOnUnhover(UnityEngine.Events.UnityAction<ITableRow> action);

        Transform GetTransform();

        List<float> GetCellWidths();
        void SetWidths(List<float> widths);
        void SetCollapsed(bool collapsed);
        void SetActive(bool active);
        void SetColors(ColorBlock rowColor, Color dividerColor);
        void SetFonts(Font font);

        float GetRowHeight();
        int GetVerticalPadding();
        int GetHorizontalPadding();
        int GetMinimumWidthOfColumn(int column);
        ITableRow GetTableRow();
        void SetChecked(bool value, bool ignoreListeners = false);
        bool IsChecked();
        int GetParentIndentWidth();
        void UpdateIndentBlockWidth();
        void SetCondensed(bool condensed);
        IUI_TableRow GetParent();
        bool CanBeChecked();
        bool HasChildrenRows();
    }
}
