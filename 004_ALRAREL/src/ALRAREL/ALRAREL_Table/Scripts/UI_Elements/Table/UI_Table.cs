/*
 * Builds a table's UI from an ITable: one header row, a flat list of UI rows created depth-first
 * from the table's rows and their children, and draggable dividers laid over the header between
 * adjacent columns. All column widths live in _columnWidths. SetDefaultTableWidth fills it and
 * divider drags adjust it; UpdateCellWidths then pushes the list to the header and every row and
 * moves the dividers to match. The divider positions subtract the padding from
 * GetRowHorizontalPadding, which SetHorizontalCondensed switches before relaying out the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL {

	internal class UI_Table :
		IUI_Table {

		/// <summary>
		/// Order matters: _scrollRect must be set before SetTable hands it to the rows, and
		/// SetTable must run before CreateColumnResizer, which counts columns through _headerRow.
		/// </summary>
		internal UI_Table(Transform headerTransform, Transform contentTransform, ITable table, ScrollRect scrollRect) {
			_headerTransform = headerTransform;
			_contentTransform = contentTransform;
			_scrollRect = scrollRect;
			SetTable(table);
			CreateColumnResizer(scrollRect);
		}

		/// <summary>
		/// The container ignores the header's layout so the header does not arrange it as a column;
		/// stretched to the header, it gives the dividers a shared left edge to position from.
		/// </summary>
		private void CreateColumnResizer(ScrollRect scrollRect) {
			// Create a gameobject so we can use HorizontalLayoutGroup, and also set layout ignore so we don't have size issues.
			_columnSizerContainer = new GameObject("_columnSizer");
			_columnSizerContainer.transform.SetParent(_headerTransform);
			LayoutElement layoutElement = _columnSizerContainer.AddComponent<LayoutElement>();
			layoutElement.ignoreLayout = true;

			// Set it to match parent size.
			RectTransform r = _columnSizerContainer.GetComponent<RectTransform>();
			r.anchorMin = new Vector2(0.0f, 0.0f);
			r.anchorMax = new Vector2(1.0f, 1.0f);
			r.SetStretch(0, 0, 0, 0);

			// Create sizers
			int i = 0;
			// N columns get N-1 dividers, one between each adjacent pair; a single column gets
			// none.
			for (int x = 0, dividerCount = _headerRow.GetCellWidths().Count - 1; x < dividerCount; x++) {
				GameObject sizer = new GameObject("Sizer" + i++);
				sizer.transform.SetParent(_columnSizerContainer.transform);
				RectTransform columnSizerRect = sizer.AddComponent<RectTransform>();
				columnSizerRect.anchorMin = new Vector2(0.0f, 0.0f);
				columnSizerRect.anchorMax = new Vector2(0.0f, 1.0f);
				columnSizerRect.SetWidth(_columnSizerWidth);
				columnSizerRect.SetTop(0);
				columnSizerRect.SetBottom(0);

				// A transparent image gives the 6 px wide sizer an invisible hit area, while the 1
				// px line inside is the only visible part.
				Image columnSizerImage = sizer.AddComponent<Image>();
				columnSizerImage.color = Color.clear;

				// Visible line gameobject
				GameObject line = new GameObject("line");
				line.transform.SetParent(sizer.transform);

				Image lineImage = line.AddComponent<Image>();
				lineImage.color = _dividerColor;
				// The line images are kept so SetColors can recolour them later, since the
				// construction-time divider colour is only the field's default.
				_columnResizerImages.Add(lineImage);

				RectTransform lineRect = line.GetComponent<RectTransform>();
				lineRect.anchorMin = new Vector2(0.5f, 0.0f);
				lineRect.anchorMax = new Vector2(0.5f, 1.0f);
				lineRect.SetWidth(1);
				lineRect.SetTop(2);
				lineRect.SetBottom(6);
				lineRect.SetPositionAnchoredX(0);

				_columnResizers.Add(columnSizerRect);

				sizer.AddComponent<GraphicRaycaster>();
				sizer.AddComponent<ALRAREL_MouseCursorField>().SetCursorType(ALRAREL_MouseCursor.CursorType.RESIZE_HORIZONTAL);
				DragComponent dragComponent = sizer.AddComponent<DragComponent>();

				// Scroll events over a divider are forwarded to the scroll view, so wheel
				// scrolling still works with the pointer on a divider.
				dragComponent.AddListenerOnScroll((eventData) => {
					scrollRect.OnScroll(eventData);
				});

				// The index is looked up when the drag happens, giving the column pair to the
				// divider's left and right.
				dragComponent.AddListenerOnDeltaDrag(delta => {
					OnColumnSizerDrag(delta.x, _columnResizers.IndexOf(columnSizerRect));
				});
			}
		}

		/// <summary>
		/// Moves width between column index and index+1, so their sum is unchanged. Example: widths
		/// 100 and 150, minimums 50, deltaX 30 gives 130 and 120; deltaX -80 clamps the left to 50,
		/// so the actual delta is -50 and the result is 50 and 200. _columnWidths must already hold
		/// every column, which SetDefaultTableWidth provides.
		/// </summary>
		private void OnColumnSizerDrag(float deltaX, int index) {
			int leftCellMinWidth = 0;
			int rightCellMinWidth = 0;

			// Calculate minimum column width
			if (_uiRows.Any()) {
				// A column's minimum is the largest minimum any row reports for it; with no rows,
				// both minimums stay 0.
				leftCellMinWidth = _uiRows.Max(x => x.GetMinimumWidthOfColumn(index));
				rightCellMinWidth = _uiRows.Max(x => x.GetMinimumWidthOfColumn(index + 1));
			}

			// Calculate new width of cells
			float newLeftCellWidth = _columnWidths[index] + deltaX;
			newLeftCellWidth = Mathf.Max(newLeftCellWidth, leftCellMinWidth);

			// After each clamp the delta is recomputed from the clamped width, so a clamp on
			// either side limits how far both columns change.
			float actualDeltaX = newLeftCellWidth - _columnWidths[index];

			float newRightCellWidth = _columnWidths[index + 1] - actualDeltaX;
			newRightCellWidth = Mathf.Max(newRightCellWidth, rightCellMinWidth);

			actualDeltaX = _columnWidths[index + 1] - newRightCellWidth;

			bool movingLeft = actualDeltaX > 0;
			bool movingRight = actualDeltaX < 0;
			// A zero delta leaves the widths untouched, but the widths are still reapplied below.
			if (movingLeft || movingRight) {
				_columnWidths[index] = _columnWidths[index] + actualDeltaX;
				_columnWidths[index + 1] = newRightCellWidth;
			}

			UpdateCellWidths();
		}

		private List<IUI_TableRow> _uiRows = new List<IUI_TableRow>();

		private List<float> _columnWidths = new List<float>();
		private List<RectTransform> _columnResizers = new List<RectTransform>();
		private float _columnSizerWidth = 6;
		private Transform _contentTransform;
		private ScrollRect _scrollRect;

		private List<TableHeader> _header;
		private IUI_TableRow _headerRow;
		private GameObject _columnSizerContainer;
		private List<Image> _columnResizerImages = new List<Image>();

		private Transform _headerTransform;
		private Color _dividerColor;

		private bool _horizontalCondensed = false;
		private const int _paddingHorizontalDefault = 12;
		private const int _paddingHorizontalCondensed = 6;

		public Transform GetContentTransform() {
			return _contentTransform;
		}

		public Transform GetMainTableTransform() {
			return _headerTransform;
		}

		/// <summary>
		/// The header row is built with the same checkbox flag as the top-level rows, so its
		/// columns line up with theirs. The header receives every UI row, including nested ones, as
		/// its sub-rows.
		/// </summary>
		public void SetTable(ITable table) {
			_header = table.GetHeader();

			// These flags only look at the top-level rows; AddRow decides the same for each group
			// of children on its own.
			bool useCheckboxes = table.GetRows().Any(x => x.UseCheckbox());
			bool useCollapsing = table.GetRows().Any(x => x.GetChildrenRows().Any());

			UI_TableRow headerRow = new UI_TableRow(this, _header, _scrollRect, useCheckboxes);
			_headerRow = headerRow;

			foreach (ITableRow rowToAdd in table.GetRows()) {
				AddRow(rowToAdd, null, useCheckboxes, useCollapsing);
			}

			headerRow.SetSubUIRows(_uiRows, false);

			// This makes the autolayouter apparently work.
			LayoutRebuilder.ForceRebuildLayoutImmediate(_headerTransform.GetComponent<RectTransform>());
			LayoutRebuilder.ForceRebuildLayoutImmediate(_contentTransform.GetComponent<RectTransform>());
		}

		/// <summary>
		/// Columns with a default width keep it, and the others share what remains of the parent's
		/// width. Example: 600 available, defaults 100, none, none gives 100, 250, 250.
		/// </summary>
		public void SetDefaultTableWidth() {
			List<TableHeader> headersWithWidth = _header.Where(x => x._defaultWidth.HasValue).ToList();
			float totalWidth = headersWithWidth.Sum(x => x._defaultWidth.Value);

			// defined in parent
			float totalAvailableWidth = GetTotalWidth();
			// When every column has a default, count becomes 1 only to keep the division valid;
			// restWidth is then never used.
			int count = Mathf.Max(_header.Count - headersWithWidth.Count(), 1); // To avoid div0

			// Size that each column without a definition gets
			float restWidth = (totalAvailableWidth - totalWidth) / count;

			_columnWidths.Clear();

			foreach (float? width in _header.Select(x => x._defaultWidth)) {
				if (width.HasValue) {
					_columnWidths.Add(width.Value);
				} else {
					_columnWidths.Add(restWidth);
				}
			}

			UpdateCellWidths();
		}

		/// <summary>
		/// Layouts are only marked for rebuild here, so the change shows on Unity's next layout
		/// pass rather than immediately.
		/// </summary>
		private void UpdateCellWidths() {
			_headerRow.SetWidths(_columnWidths);

			foreach (IUI_TableRow uiRow in _uiRows) {
				uiRow.SetWidths(_columnWidths);
			}

			ApplyWidthToResizers();

			LayoutRebuilder.MarkLayoutForRebuild(_headerTransform.GetComponent<RectTransform>());
			LayoutRebuilder.MarkLayoutForRebuild(_contentTransform.GetComponent<RectTransform>());
		}

		/// <summary>
		/// Each divider sits at the running sum of (column width minus row padding), offset by half
		/// the sizer width so the sizer is centred. Example: widths 100, 250, 250, padding 12,
		/// sizer 6 puts the dividers at 91 and 329.
		/// </summary>
		private void ApplyWidthToResizers() {
			float currentPos = _columnSizerWidth * 0.5f;

			for (int i = 0; i < _columnWidths.Count - 1; i++) {
				currentPos += (_columnWidths[i] - GetRowHorizontalPadding());
				_columnResizers[i].SetPositionAnchoredX(currentPos);
			}
		}

		/// <summary>
		/// Recursive. The parent is appended to _uiRows before its children, so the list is in
		/// pre-order. Checkbox and collapse spacing for the children depends only on their
		/// siblings. The returned row lets the caller collect it as a sub-row.
		/// </summary>
		public IUI_TableRow AddRow(ITableRow row, IUI_TableRow parent, bool spaceForCheckbox, bool spaceForCollapse) {
			UI_TableRow newUiRow = new UI_TableRow(this, row, _scrollRect, parent, spaceForCheckbox, spaceForCollapse);
			_uiRows.Add(newUiRow);

			List<IUI_TableRow> subRows = new List<IUI_TableRow>();
			List<ITableRow> childrenRows = row.GetChildrenRows();
			bool useCheckboxes = childrenRows.Any(x => x.UseCheckbox());
			bool useCollapsing = childrenRows.Any(x => x.GetChildrenRows().Any());

			foreach (var subRow in childrenRows) {
				var added = AddRow(subRow, newUiRow, useCheckboxes, useCollapsing);
				subRows.Add(added);
			}

			newUiRow.SetSubUIRows(subRows, false);

			return newUiRow;
		}

		public float GetTotalWidth() {
			return _headerTransform.parent.GetComponent<RectTransform>().rect.width;
		}

		public void SetFonts(Font headerFont, Font rowFont) {
			_headerRow.SetFonts(headerFont);

			foreach (IUI_TableRow uiRow in _uiRows) {
				uiRow.SetFonts(rowFont);
			}
		}

		/// <summary>
		/// The header row gets dividerColorHeader, while the body rows and the resize lines get
		/// dividerColor.
		/// </summary>
		public void SetColors(Color dividerColorHeader, Color dividerColor, ColorBlock rowColor) {
			_dividerColor = dividerColor;

			_columnResizerImages.ForEach(x => x.color = dividerColor);

			_headerRow.SetColors(rowColor, dividerColorHeader);

			foreach (IUI_TableRow uiRow in _uiRows) {
				uiRow.SetColors(rowColor, dividerColor);
			}
		}


		public int GetRowHorizontalPadding() {

			if (_horizontalCondensed) {
				return _paddingHorizontalCondensed;
			} else {
				return _paddingHorizontalDefault;
			}
		}

		public IUI_TableRow GetUIHeaderRow() {
			return _headerRow;
		}

		public List<IUI_TableRow> GetUIRows() {
			return _uiRows;
		}

		/// <summary>
		/// Hides or shows the whole divider objects, so hidden dividers neither draw nor take
		/// drags.
		/// </summary>
		public void SetColumnsResizable(bool value) {
			_columnResizers.ForEach(x => x.gameObject.SetActive(value));
		}

		public IUI_TableRow GetHeaderRow() {
			return _headerRow;
		}

		/// <summary>
		/// Every row, the header included, must be a UI_TableRow, because the as-cast yields null
		/// for any other IUI_TableRow implementation.
		/// </summary>
		public void SetHorizontalCondensed(bool horitontalCondensed) {
			_horizontalCondensed = horitontalCondensed;
			(_headerRow as UI_TableRow).UpdateLayout();
			_uiRows.ForEach(x => (x as UI_TableRow).UpdateLayout());
		}
	}
}
