/*
 * Builds and runs one row of a Unity UI table: either a header row made from column titles or a
 * data row made from a table row's cells. Each row creates its own GameObject with a horizontal
 * layout, one UI cell per column and a divider line. Data rows turn clicks, pointer enter and
 * exit, and scroll into events that carry the underlying table row. Rows form a tree through a
 * parent reference and a sub row list that is assigned after construction by SetSubUIRows.
 * Checking a row pushes the state down to its sub rows, and a child's change rolls back up into
 * the parent as checked, unchecked or indeterminate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ALRAREL
{
	internal class UI_TableRow : IUI_TableRow
	{
        /// <summary>
        /// Content height of every row. The laid-out height adds vertical padding on both sides, so
        /// it is 32 + 2 * 8 = 48 by default and 32 + 2 * 4 = 40 when condensed.
        /// </summary>
        private const int _rowHeightInPx = 32;
        /// <summary>
        /// Width of one checkbox or collapse slot in the first cell. The indent calculations add or
        /// subtract it together with the horizontal padding.
        /// </summary>
        private const int _rowFunctionElementWidth = 32;

        private const int _paddingDefault = 8;
        private const int _paddingCondensed = 4;

        private GameObject _rowGameObject = null;
        private IUI_Table _uiTable = null;
        private ITableRow _tableRow = null;
        private IUI_TableRow _parent = null;
        private bool _spaceForCheckbox = false;
        private bool _spaceForCollapse = false;
        /// <summary>
        /// True only for the header row. It skips the interaction components, changes the divider
        /// alpha, and makes a header check reach every row of the table.
        /// </summary>
        private bool _header = false;
        private Image _dividerImage = null;
        private RectTransform _dividerRect = null;
        private Button _button = null;
        private RectTransform _rectTransform = null;
        private HorizontalLayoutGroup _horizontalLayoutGroup = null;
        private List<IUI_TableCell> _cells = new List<IUI_TableCell>();
        private bool _collapsed = false;
        private I_ALRAREL_Checkbox _checkbox = null;
        private bool _condensed = false;

        private UnityEventTableRow _onClicked = new UnityEventTableRow();
        private UnityEventTableRowBool _onChecked = new UnityEventTableRowBool();
        private UnityEventUITableRowBool _onCheckedUI = new UnityEventUITableRowBool();
        private UnityEventTableRow _onHovered = new UnityEventTableRow();
        private UnityEventTableRow _onUnhovered = new UnityEventTableRow();

        /// <summary>
        /// Empty until SetSubUIRows runs, so HasChildrenRows reports false before then.
        /// </summary>
        private List<IUI_TableRow> _subUIRows = new List<IUI_TableRow>();

        /// <summary>
        /// The header wraps each TableHeader as a cell of a new TableRow so it has a model row to
        /// pass to events. _header must be set before AddRowGameObject, which reads it.
        /// </summary>
        public UI_TableRow(IUI_Table table, List<TableHeader> header, ScrollRect scrollRect, bool usesCheckboxes = false)
        {
            Ensure.ArgumentNotNull(table, nameof(table));
            Ensure.ArgumentNotNull(header, nameof(header));

            _uiTable = table;
            _header = true;

            var cells = header
                .Select(x => (ITableCell)x)
                .ToList();

            _tableRow = new TableRow(cells, useCheckbox: usesCheckboxes);

            var parentTransform = table.GetMainTableTransform();
            _rowGameObject = AddRowGameObject(parentTransform, "Header", scrollRect);
            // Puts the header before the other children of the main table transform.
            _rowGameObject.transform.SetAsFirstSibling();

            var cellsUI = new List<IUI_TableCell>();
            foreach (var headerColumn in header)
            {
                var headerText = headerColumn._title;
                var uiCell = new UI_TableCell(this, headerText);
                cellsUI.Add(uiCell);
            }

            _cells = cellsUI;

            AddBottomLine();

            // The header never reserves an invisible checkbox slot. It gets a checkbox only when
            // the table uses them.
            if (usesCheckboxes)
            {
                AddCheckbox(usesCheckboxes, false);
            }
        }

        public UI_TableRow(IUI_Table table, ITableRow tableRow, ScrollRect scrollRect, IUI_TableRow parent = null, bool spaceForCheckbox = false, bool spaceForCollapse = false)
		{
            Ensure.ArgumentNotNull(table, nameof(table));
            Ensure.ArgumentNotNull(tableRow, nameof(tableRow));

            _uiTable = table;
            _tableRow = tableRow;
            _parent = parent;
            _spaceForCheckbox = spaceForCheckbox;
            _spaceForCollapse = spaceForCollapse;

			// Data rows go under the content transform, while the header goes under the main table
			// transform.
			var parentTransform = table.GetContentTransform();
            _rowGameObject = AddRowGameObject(parentTransform, "Row", scrollRect);
			
			var cellsUI = new List<IUI_TableCell>();
			foreach (var cell in tableRow.GetCells())
			{
				var uiCell = new UI_TableCell(this, cell);
                cellsUI.Add(uiCell);
            }

            _cells = cellsUI;

            AddBottomLine();

            // Nested rows get an indent block in the first cell. Its width is set later by
            // UpdateIndentBlockWidth.
            if (parent != null)
            {
                _cells.First().AddIndentBlock();
            }

            // Called for every data row. AddCheckbox decides whether the checkbox is live or only
            // holds space. A row with no cells makes First throw.
            AddCheckbox(tableRow.UseCheckbox(), spaceForCheckbox);
        }

        /// <summary>
        /// Only an active checkbox gets the toggle listener. A checkbox that only reserves space
        /// gets no listener and is hidden through its cell.
        /// </summary>
        private void AddCheckbox(bool active, bool spaceForCheckbox)
        {
            var firstCell = _cells.First();
            _checkbox = firstCell.AddCheckbox(active || spaceForCheckbox);
            _checkbox.SetLabel("");

            if (active)
            {
                _checkbox.AddListenerOnToggle((toggled) => { OnChecked(toggled); });
            }
            else if (spaceForCheckbox)
            {
                firstCell.SetCheckboxInvisible();
            }
        }

        /// <summary>
        /// Applies the new state to the target rows with ignoreListeners set, then fires the UI-row
        /// event before the model-row event.
        /// </summary>
        private void OnChecked(bool toggled)
        {
            // if the parent row is checked / unchecked we will check/uncheck all sub rows
            var subUIRows = _subUIRows;

            if (_header)
            {
                // in case it is a header we will not only update the sub ui rows but also alle children
                subUIRows = _uiTable.GetUIRows();
            }

            // Rows without a checkbox, or whose checkbox object is inactive, are left untouched.
            subUIRows
                .Where(x => x.CanBeChecked())
                .ToList()
                .ForEach(x => x.SetChecked(toggled, ignoreListeners: true));
            _onCheckedUI.Invoke(this, toggled);
            _onChecked.Invoke(_tableRow, toggled);
        }

        /// <summary>
        /// Assigns _rowGameObject, _horizontalLayoutGroup and _rectTransform as side effects and
        /// also returns the row. The layout group sets child heights but not widths, so widths
        /// applied by SetWidths are kept.
        /// </summary>
        private GameObject AddRowGameObject(Transform parentTransform, string name, ScrollRect scrollRect)
        {
            _rowGameObject = new GameObject(name);
            _rowGameObject.transform.SetParent(parentTransform);

            _horizontalLayoutGroup = _rowGameObject.AddComponent<HorizontalLayoutGroup>();
            _horizontalLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
            _horizontalLayoutGroup.childControlHeight = true;
            _horizontalLayoutGroup.childControlWidth = false;
            _horizontalLayoutGroup.childForceExpandWidth = false;

            // The header gets no Image, Button or EventTrigger, so it has no click, hover or row
            // tint.
            if (!_header)
            {
                var image = _rowGameObject.AddComponent<Image>();
                _button = _rowGameObject.AddComponent<Button>();
                _button.onClick.AddListener(() => { _onClicked.Invoke(_tableRow); });
                var eventTrigger = _rowGameObject.AddComponent<EventTrigger>();
                
                var entryPointerEnter = new EventTrigger.Entry();
                entryPointerEnter.eventID = EventTriggerType.PointerEnter;
                entryPointerEnter.callback.AddListener((eventData) => { _onHovered.Invoke(_tableRow); });
                eventTrigger.triggers.Add(entryPointerEnter);

                var entryPointerExit = new EventTrigger.Entry();
                entryPointerExit.eventID = EventTriggerType.PointerExit;
                entryPointerExit.callback.AddListener((eventData) => { _onUnhovered.Invoke(_tableRow); });
                eventTrigger.triggers.Add(entryPointerExit);

                // An EventTrigger on the row receives scroll events itself, so scrolling over a
                // row would not reach the ScrollRect without this forwarding.
                var entryPointerScroll = new EventTrigger.Entry();
                entryPointerScroll.eventID = EventTriggerType.Scroll;
                entryPointerScroll.callback.AddListener((eventData) => { scrollRect.OnScroll((PointerEventData)eventData); });
                eventTrigger.triggers.Add(entryPointerScroll);

                // The button tints this Image with the ColorBlock given to SetColors.
                _button.targetGraphic = image;
                _rowGameObject.AddComponent<GraphicRaycaster>();
            }

            _rectTransform = _rowGameObject.GetComponent<RectTransform>();
            // Left edge, vertical middle. UpdateDivider positions the divider relative to this
            // pivot.
            _rectTransform.pivot = new Vector2(0f, 0.5f);

            // During construction _cells is still empty, so this only sets padding, spacing and
            // height. The indent update returns early.
            UpdateLayout();

            LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);

            return _rowGameObject;
        }

        /// <summary>
        /// Switches the vertical padding between 8 and 4 and reapplies the layout. Horizontal
        /// padding is unaffected.
        /// </summary>
        public void SetCondensed(bool condensed)
        {
            _condensed = condensed;
            UpdateLayout();
        }

        /// <summary>
        /// Does nothing until AddRowGameObject has created the layout group. Horizontal padding and
        /// spacing come from the table; vertical padding comes from the condensed flag.
        /// </summary>
        internal void UpdateLayout()
        {
            if (_horizontalLayoutGroup != null)
            {
                _horizontalLayoutGroup.padding = new RectOffset
                    (GetHorizontalPadding(), 
                    GetHorizontalPadding(), 
                    GetVerticalPadding(), 
                    GetVerticalPadding());
                _horizontalLayoutGroup.spacing = GetHorizontalPadding();
                var rowHeight = GetRowHeight() + 2 * GetVerticalPadding();
                _rectTransform.SetHeight(rowHeight);
                // Requires every cell to be a UI_TableCell, because the as cast gives null for any
                // other type.
                _cells.ForEach(x => (x as UI_TableCell).UpdateLayout());
                UpdateIndentBlockWidth();
            }
        }

        /// <summary>
        /// ignoreLayout keeps the divider out of the horizontal layout, so it is not placed as an
        /// extra column. Its size and position are set in UpdateDivider.
        /// </summary>
        private void AddBottomLine()
        {
            var dividerGameObject = new GameObject("Divider");
            dividerGameObject.transform.SetParent(_rowGameObject.transform);
            dividerGameObject.AddComponent<LayoutElement>().ignoreLayout = true;
            _dividerImage = dividerGameObject.AddComponent<Image>();
            _dividerRect = dividerGameObject.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Returns one width per cell, in column order.
        /// </summary>
        public List<float> GetCellWidths()
        {
            var widths = _cells.Select(x => x.GetWidth()).ToList();
            return widths;
        }

        /// <summary>
        /// Replaces the sub row list and subscribes to each child's checked event so changes roll
        /// up through OnChildRowChecked.
        /// </summary>
        internal void SetSubUIRows(List<IUI_TableRow> subUIRows, bool collapsed = false)
        {
            _subUIRows = subUIRows;
            subUIRows.ForEach(x => x.AddListenerOnChecked((childRow, isChecked) => OnChildRowChecked(childRow, isChecked)));


            // The header keeps the roll-up subscription but gets no collapse button or indent
            // changes.
            if (_header)
            {
                return;
            }

            var firstCell = _cells.First();

            // The button is active when a slot is reserved or the row has children. A childless
            // row with a reserved slot keeps the button but makes it invisible.
            firstCell.AddCollapseButton(collapsed).SetActive(_spaceForCollapse || HasChildrenRows());

            if (!HasChildrenRows())
            {
                firstCell.SetCollapseButtonInvisible();
            }

            // Children recompute their indent through this row's GetParentIndentWidth. This row
            // then recomputes its own, since having children now changes its subtraction.
            if (HasChildrenRows())
            {
                subUIRows.ForEach(x => x.UpdateIndentBlockWidth());
            }

            UpdateIndentBlockWidth();
        }

        /// <summary>
        /// Adds the parent chain's indent and subtracts one slot plus padding when the collapse
        /// slot is reserved or there are no children. With padding 8, a top-level childless row
        /// gets 0 - 40 = -40. A childless child of such a row gets 32 - 40 = -8.
        /// </summary>
        public void UpdateIndentBlockWidth()
        {
            if (!_cells.Any()) return;

            var firstCell = _cells.First();

            int indentWidth = 0;

            if (_parent != null)
            {
                indentWidth = indentWidth + _parent.GetParentIndentWidth();
            }

            if (_spaceForCollapse || !HasChildrenRows())
            {
                indentWidth = indentWidth - (_rowFunctionElementWidth + GetHorizontalPadding());
            }

            firstCell.SetIndentBlockWidth(indentWidth);
        }

        /// <summary>
        /// Ignores its arguments and recomputes from all checkable sub rows. With none checkable,
        /// All is true on the empty list, so the row becomes checked.
        /// </summary>
        private void OnChildRowChecked(ITableRow childRow, bool isChecked)
        {
            var listRows = _subUIRows
                .Where(x => x.CanBeChecked())
                .ToList();

            if (listRows.All(x => x.IsChecked()))
            {
                SetChecked(true, ignoreListeners: true);
            }
            else if (!listRows.Any(x => x.IsChecked()))
            {
                SetChecked(false, ignoreListeners: true);
            }
            else
            {
                // The mixed case calls the checkbox directly because this row's SetChecked would
                // clear the indeterminate flag.
                if (_checkbox != null)
                {
                    _checkbox.SetChecked(true, ignoreListeners: true);
                    _checkbox.SetIndeterminate(true);
                }
            }
        }

        /// <summary>
        /// Throws when the count differs from the cell count. Each cell gets its column width minus
        /// twice the horizontal padding, so 120 with padding 8 becomes 104.
        /// </summary>
        public void SetWidths(List<float> widths)
        {
            if (widths.Count != _cells.Count)
            {
                throw new System.Exception($"Cells [{_cells.Count}] are not equal to column count [{widths.Count}]!");
            }

            for (int i = 0; i < widths.Count; i++)
            {
                var width = widths[i] - 2 * GetHorizontalPadding();
                _cells[i].SetWidth(width);
            }

            UpdateDivider();
        }

        /// <summary>
        /// The divider is at least 10 wide and anchored across the bottom. With height 32 and
        /// padding 8, deltaY = -(16 + 8) = -24, which is half of the 48-pixel row below the
        /// vertical-middle pivot, putting the line at the bottom edge.
        /// </summary>
        private void UpdateDivider()
        {
            float dividerWith = _rectTransform.sizeDelta.x;
            dividerWith = Mathf.Max(dividerWith, 10);
            _dividerRect.sizeDelta = new Vector2(dividerWith, 1f);
            _dividerRect.pivot = new Vector2(0, 1);
            _dividerRect.anchorMin = new Vector2(0, 0f);
            _dividerRect.anchorMax = new Vector2(1, 0f);
            _dividerRect.SetLeft(0);
            _dividerRect.SetRight(0);


            var deltaY = -(GetRowHeight() * 0.5f + GetVerticalPadding());

            _dividerRect.localPosition = new Vector2(0, deltaY);
        }

        /// <summary>
        /// The alpha of dividerColor is always replaced by the header or row opacity. Components
        /// that Unity has already destroyed are skipped.
        /// </summary>
        public void SetColors(ColorBlock rowColor, Color dividerColor)
        {
            if (_dividerImage != null && !_dividerImage.IsDestroyed())
            {
                dividerColor.a = _header ? Colors.Opacity4 : Colors.Opacity6;
                _dividerImage.color = dividerColor;
            }

            if (!_header && _button != null && !_button.IsDestroyed())
            {
                _button.colors = rowColor;
            }
        }

        /// <summary>
        /// The normal state is fully transparent. Pressed and selected share the Opacity6 alpha,
        /// hover uses Opacity7, and the fade time comes from Durations.FAST.
        /// </summary>
        public static ColorBlock GetRowColor(SchemeType scheme)
        {
            ColorBlock colorBlock = new ColorBlock();

            Color colorBase = scheme == SchemeType.DARK ? Colors.UI1_Dark : Colors.UI1_Light;
            colorBase.a = 0; // To allow a clean color fade animation start from transparent
            colorBlock.normalColor = colorBase;

            Color colorPressed = colorBase;
            colorPressed.a = Colors.Opacity6;
            colorBlock.pressedColor = colorPressed;
            colorBlock.selectedColor = colorPressed;

            Color colorHover = colorBase;
            colorHover.a = Colors.Opacity7;
            colorBlock.highlightedColor = colorHover;

            colorBlock.colorMultiplier = 1;
            colorBlock.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return colorBlock;
        }

        /// <summary>
        /// Applies the same header-dependent alpha rule as SetColors.
        /// </summary>
        public static Color GetDividerColor(SchemeType scheme, bool header)
        {
            Color colorBase = scheme == SchemeType.DARK ? Colors.UI1_Dark : Colors.UI1_Light;
            colorBase.a = header ? Colors.Opacity4 : Colors.Opacity6;

            return colorBase;
        }

        public void AddListenerOnClicked(UnityAction<ITableRow> action)
        {
            _onClicked.AddListener(action);
        }

        /// <summary>
        /// Receives the model row. OnChecked fires this after the UI-row overload below.
        /// </summary>
        public void AddListenerOnChecked(UnityAction<ITableRow, bool> action)
        {
            _onChecked.AddListener(action);
        }

        public void AddListenerOnChecked(UnityAction<IUI_TableRow, bool> action)
        {
            _onCheckedUI.AddListener(action);
        }

        public void AddListenerOnHover(UnityAction<ITableRow> action)
        {
            _onHovered.AddListener(action);
        }

        public void AddListenerOnUnhover(UnityAction<ITableRow> action)
        {
            _onUnhovered.AddListener(action);
        }

        public void SetFonts(Font font)
        {
            foreach (var item in _cells)
            {
                item.SetFont(font);
            }
        }

        public Transform GetTransform()
        {
            return _rowGameObject.transform;
        }

        /// <summary>
        /// Sub rows are shown only when this row is active and not collapsed. Each sub row's own
        /// SetActive carries the state further down the tree.
        /// </summary>
        public void SetActive(bool active)
        {
            _rowGameObject.SetActive(active);
            var activeSubUIRow = active && !_collapsed;
            _subUIRows.ForEach(x => x.SetActive(activeSubUIRow));
        }

        /// <summary>
        /// Unlike SetActive, this sets the sub rows from the collapsed flag alone.
        /// </summary>
        public void SetCollapsed(bool collapsed)
        {
            _collapsed = collapsed;
            _subUIRows.ForEach(x => x.SetActive(!_collapsed));
        }

        public float GetRowHeight()
        {
            return _rowHeightInPx;
        }

        public int GetVerticalPadding()
        {
            return _condensed ? _paddingCondensed : _paddingDefault;
        }

        /// <summary>
        /// Shared by all rows through the table, so only vertical padding varies per row.
        /// </summary>
        public int GetHorizontalPadding()
        {
            return _uiTable.GetRowHorizontalPadding();
        }

        /// <summary>
        /// Throws for negative indexes or indexes at or past the cell count.
        /// </summary>
        public int GetMinimumWidthOfColumn(int column)
        {
            if (column < 0 || column >= _cells.Count)
            {
                throw new ArgumentOutOfRangeException($"Column \'{column}\' is out of range!");
            }
            
            return _cells[column].GetMinimumWidth();
        }

        public ITableRow GetTableRow()
        {
            return _tableRow;
        }

        /// <summary>
        /// Clears the indeterminate state first. Rows without a checkbox only log a warning, whose
        /// text comes from ToString.
        /// </summary>
        public void SetChecked(bool value, bool ignoreListeners = false)
        {
            if (_checkbox == null)
            {
                Debug.LogWarning($"{this} can\'t be checked. Was not created with a checkbox");
                return;
            }

            _checkbox.SetIndeterminate(false);
            _checkbox.SetChecked(value, ignoreListeners : ignoreListeners);
        }

        public bool IsChecked()
        {
            if (_checkbox == null)
            {
                return false;
            }

            return _checkbox.IsChecked();
        }

        /// <summary>
        /// Adds one slot for this level, the parent chain, and a slot plus padding for each
        /// reserved checkbox or collapse space. With padding 8, a top-level row with both reserved
        /// returns 32 + 40 + 40 = 112.
        /// </summary>
        public int GetParentIndentWidth()
        {
            int indent = _rowFunctionElementWidth;

            if (_parent != null)
            {
                indent = indent + _parent.GetParentIndentWidth();
            }

            indent = indent + (_spaceForCheckbox ? (_rowFunctionElementWidth + GetHorizontalPadding()) : 0);
            indent = indent + (_spaceForCollapse ? (_rowFunctionElementWidth + GetHorizontalPadding()) : 0);

            return indent;
        }

        public bool HasChildrenRows()
        {
            return _subUIRows.Any();
        }

        public IUI_TableRow GetParent()
        {
            return _parent;
        }

        /// <summary>
        /// Uses activeSelf, so the checkbox object's own active flag counts and its parents' states
        /// do not.
        /// </summary>
        public bool CanBeChecked()
        {
            return _checkbox != null
                && _checkbox.GetGameObject().activeSelf;
        }

        /// <summary>
        /// Appends the cells' strings, comma-separated, after the type name.
        /// </summary>
        public override string ToString()
        {
            if (_cells != null)
            {
                return base.ToString() + ":" + string.Join(",", _cells.Select(x => x.ToString()).ToList());
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Concrete non-generic UnityEvent subclasses, which Unity needs in order to serialize
        /// generic events.
        /// </summary>
        [Serializable]
        internal class UnityEventTableRow : UnityEvent<ITableRow> { }

        [Serializable]
        internal class UnityEventTableRowBool : UnityEvent<ITableRow, bool> { }

        [Serializable]
        internal class UnityEventUITableRowBool : UnityEvent<IUI_TableRow, bool> { }
    }
}
