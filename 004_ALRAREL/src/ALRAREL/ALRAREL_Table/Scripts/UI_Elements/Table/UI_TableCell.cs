/*
 * Builds one table cell as a GameObject under its row's transform. The cell is a horizontal-layout
 * container holding a text, checkbox or dropdown prefab chosen by cell type. An optional indent
 * block, a leading checkbox and a collapse toggle can be added; they are always kept in front of
 * the content. The text-only constructor makes a header cell with no bound ITableCell, while the
 * other constructor binds an ITableCell and copies its value in through UpdateValue. The row
 * drives sizing through SetWidth and GetMinimumWidth, and the collapse toggle reports back through
 * the row's SetCollapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL {

	internal class UI_TableCell :
		IUI_TableCell {
		#region Constructors

		/// <summary>
		/// _cell stays null here, which SetValue uses to pick the header font.
		/// </summary>
		public UI_TableCell(IUI_TableRow parentRow, string text) {
			CreateGameObject(parentRow, ALRAREL_Table.CellType.TEXT);
			SetValue(text);
		}

		/// <summary>
		/// CreateGameObject must run first because UpdateValue writes into the content prefab it
		/// creates, and _cell must be set before UpdateValue reads from it.
		/// </summary>
		public UI_TableCell(IUI_TableRow parentRow, ITableCell cell) {
			Ensure.ArgumentNotNull(cell, "cell");
			CreateGameObject(parentRow, cell.GetCellType());

			_cell = cell;
			UpdateValue();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Throws unless the cell was created as TEXT. Text is left-aligned and vertically centred.
		/// </summary>
		void SetValue(string text) {

			if (_cellType != ALRAREL_Table.CellType.TEXT) {
				throw new Exception(string.Format("Can't set string to cell type '{0}'!", _cellType));
			}

			bool isHeader = _cell == null;

			ALRAREL_Text _text = _cellContentGameObject.GetComponent<ALRAREL_Text>();
			_text.SetText(text);
			_text.SetAlignment(TextAlignmentOptions.MidlineLeft);
			if (isHeader) {
				_text.SetFont(FontType.HEADER1, FontColor.PRIMARY);
			} else {
				_text.SetFont(FontType.BODY1, FontColor.PRIMARY);
			}
		}

		/// <summary>
		/// The name becomes the checkbox label, and readOnly disables the checkbox.
		/// </summary>
		void SetValue(bool value, string name = "", bool readOnly = false, bool ignoreListeners = false) {
			if (_cellType != ALRAREL_Table.CellType.BOOL) {
				throw new Exception(string.Format("Can't set bool to cell type '{0}'!", _cellType));
			}

			var checkbox = _cellContentGameObject.GetComponent<ALRAREL_Checkbox>();
			checkbox.SetLabel(name);
			checkbox.SetChecked(value, ignoreListeners);
			checkbox.SetDisabled(readOnly);
		}

		/// <summary>
		/// The dropdown lists the dictionary's values in its enumeration order and selects the
		/// entry stored under value. Example: {0: "Off", 1: "On"} with value 1 selects "On".
		/// </summary>
		void SetValue(int value, IDictionary<int, string> enumDefinition, bool readOnly = false) {
			if (_cellType != ALRAREL_Table.CellType.ENUM) {
				throw new Exception(string.Format("Can't set enum to cell type '{0}'!", _cellType));
			}

			var options = enumDefinition.Values.ToList();

			var dropdown = _cellContentGameObject.GetComponent<ALRAREL_Dropdown>();
			dropdown.SetTitle("");
			dropdown.SetOptions(options);
			dropdown.SetCurrent(enumDefinition[value]);
			dropdown.SetReadonly(readOnly);
			dropdown.SetCondensed(true);
		}

		private void OnClicked() {
			_onClicked.Invoke();
		}

		#endregion

		#region Methods

		/// <summary>
		/// The type and parent row are stored before UpdateLayout, which reads the row's padding.
		/// Any type other than the three handled throws.
		/// </summary>
		private void CreateGameObject(IUI_TableRow parentRow, ALRAREL_Table.CellType cellType) {
			Ensure.ArgumentNotNull(parentRow, "parentRow");
			_cellType = cellType;
			_parentRow = parentRow;

			// Create Layout objects
			_cellGameObject = new GameObject("Cell");
			_cellGameObject.transform.SetParent(parentRow.GetTransform());

			_horizontalLayoutGroup = _cellGameObject.AddComponent<HorizontalLayoutGroup>();
			UpdateLayout();

			GameObject prefab;
			switch (cellType) {
				case ALRAREL_Table.CellType.TEXT:
					prefab = Resources.Load("TextPrefab", typeof(GameObject)) as GameObject;
					break;
				case ALRAREL_Table.CellType.BOOL:
					prefab = Resources.Load("CheckboxPrefab", typeof(GameObject)) as GameObject;
					break;
				case ALRAREL_Table.CellType.ENUM:
					prefab = Resources.Load("DropdownPrefab", typeof(GameObject)) as GameObject;
					break;
				default:
					throw new NotImplementedException(string.Format("Cell type '{0}' not yet implemented!", _cellType));
			}

			_cellContentGameObject = GameObject.Instantiate(prefab, _cellGameObject.transform);
			// This is the container's RectTransform, not the prefab's. A left-middle pivot keeps
			// the left edge in place when SetWidth changes the width, and the height is set to
			// _elementWidth (32).
			_contentRectTransform = _cellGameObject.GetComponent<RectTransform>();
			_contentRectTransform.pivot = new Vector2(0, 0.5f);
			_contentRectTransform.position = Vector3.zero;
			_contentRectTransform.SetHeight(_elementWidth);

			// Set minimum size for each control
			if (cellType == ALRAREL_Table.CellType.ENUM) {
				ContentSizeFitter dropdownSizeFitter = _cellContentGameObject.GetComponent<ContentSizeFitter>();
				dropdownSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

				HorizontalLayoutGroup layoutGroup = _cellContentGameObject.GetComponent<HorizontalLayoutGroup>();
				layoutGroup.childControlWidth = true;
			} else {
				// A very large preferred size makes text and checkbox content ask for all the room
				// the layout can give.
				LayoutElement layoutElement = _cellContentGameObject.AddComponent<LayoutElement>();
				layoutElement.preferredWidth = _maximumPreferredWidth;
				layoutElement.preferredHeight = _maximumPreferredWidth;
			}
		}

		/// <summary>
		/// Spacing between the indent, checkbox, collapse toggle and content equals the row's
		/// horizontal padding.
		/// </summary>
		internal void UpdateLayout() {
			_horizontalLayoutGroup.spacing = _parentRow.GetHorizontalPadding();
			_horizontalLayoutGroup.childControlHeight = true;
		}

		public GameObject AddCollapseButton(bool collapsed) {
			_collapseGameObject = new GameObject("collapseButton");
			_collapseToggle = _collapseGameObject.AddComponent<Toggle>();

			// The listener is attached before isOn is assigned, so an assignment that changes the
			// value also reaches OnToggleCollapse and the parent row.
			_collapseToggle.onValueChanged.AddListener((toggled) => { OnToggleCollapse(toggled); });
			_collapseToggle.isOn = collapsed;

			Image collapseImage = _collapseGameObject.AddComponent<Image>();
			Sprite icon = Resources.Load<Sprite>("Icons/Arrow-Line-Up-S_64x64px_96dpi");
			if (icon == null) {
				Debug.LogError("Could not load sprite!");
			}
			collapseImage.sprite = icon;

			RectTransform collapseRectTransform = _collapseToggle.GetComponent<RectTransform>();
			// Collapsed points the arrow at -90° about Z and expanded at -180°, matching
			// OnToggleCollapse.
			collapseRectTransform.localRotation = collapsed ? _collapsedRotation : _uncollapsedRotation;
			collapseRectTransform.sizeDelta = new Vector2(_elementWidth, _elementWidth);

			ALRAREL_MouseCursorField cursorField = _collapseGameObject.AddComponent<ALRAREL_MouseCursorField>();
			cursorField.SetCursorType(ALRAREL_MouseCursor.CursorType.HAND);

			_collapseGameObject.transform.SetParent(_cellGameObject.transform);
			_collapseGameObject.transform.SetAsFirstSibling();

			LayoutElement layout = _collapseGameObject.AddComponent<LayoutElement>();
			// The toggle's minimum layout width equals the row height.
			layout.minWidth = _parentRow.GetRowHeight();

			SetSiblingPositions();

			return _collapseGameObject;
		}

		/// <summary>
		/// The toggle stays active, so it keeps its layout space and still counts in
		/// GetMinimumWidth; this keeps this cell aligned with rows that show a button.
		/// </summary>
		public void SetCollapseButtonInvisible() {
			_collapseGameObject.GetComponent<Image>().enabled = false;
			_collapseGameObject.GetComponent<Toggle>().interactable = false;
		}

		void OnToggleCollapse(bool toggled) {
			_parentRow.SetCollapsed(toggled);
			_collapseToggle.GetComponent<RectTransform>().localRotation = toggled ? _collapsedRotation : _uncollapsedRotation;
		}

		/// <summary>
		/// Reads from _cell, so this is only valid on cells built from an ITableCell. The container
		/// is then rebuilt immediately, so sizes reflect the new value at once.
		/// </summary>
		public void UpdateValue() {
			switch (_cellType) {
				case ALRAREL_Table.CellType.TEXT:
					SetValue(_cell.GetValueText());
					break;
				case ALRAREL_Table.CellType.BOOL:
					SetValue(_cell.GetValueBool(), _cell.GetValueText(), _cell.IsReadOnly(), ignoreListeners: true);
					break;
				case ALRAREL_Table.CellType.ENUM:
					SetValue(_cell.GetValueInt(), _cell.GetEnumDefinition(), _cell.IsReadOnly());
					break;
				default:
					throw new NotImplementedException(string.Format("Cell type '{0}' not yet implemented!", _cellType));
			}

			LayoutRebuilder.ForceRebuildLayoutImmediate(_contentRectTransform);
		}

		public float GetWidth() {
			return _contentRectTransform.sizeDelta.x;
		}

		public void SetWidth(float width) {
			Vector2 size = _contentRectTransform.sizeDelta;
			size.x = width;
			_contentRectTransform.sizeDelta = size;
		}

		/// <summary>
		/// Only text cells have an ALRAREL_Text component; on checkbox and dropdown cells this does
		/// nothing.
		/// </summary>
		public void SetFont(Font font) {
			ALRAREL_Text alrarelText = _cellContentGameObject.GetComponent<ALRAREL_Text>();
			if (alrarelText != null) {
				alrarelText.SetFont(font);
			}
		}

		public void AddListenerOnClicked(UnityAction action) {
			_onClicked.AddListener(action);
		}

		/// <summary>
		/// The block starts with no width; SetIndentBlockWidth sizes it later.
		/// </summary>
		public void AddIndentBlock() {
			_indentGameObject = new GameObject("indentBlock");
			_indentGameObject.transform.SetParent(_cellGameObject.transform);

			LayoutElement layout = _indentGameObject.AddComponent<LayoutElement>();
		}

		/// <summary>
		/// Does nothing until AddIndentBlock has run. Both the layout minimum and the rect width
		/// are set, so the layout honours the indent and GetMinimumWidth reads it back.
		/// </summary>
		public void SetIndentBlockWidth(int indentWidth) {
			if (_indentGameObject == null) {
				return;
			}

			_indentGameObject.GetComponent<LayoutElement>().minWidth = indentWidth;
			_indentGameObject.GetComponent<RectTransform>().SetWidth(indentWidth);

			SetSiblingPositions();
		}

		/// <summary>
		/// Sums the indent width, a 50 px floor for content, and 32 px for each active checkbox or
		/// collapse toggle. Example: indent 20 with both active gives 20 + 50 + 32 + 32 = 134. The
		/// indent is truncated to an int.
		/// </summary>
		public int GetMinimumWidth() {
			int result = 0;

			// Add indents
			if (_indentGameObject != null) {
				result = (int)_indentGameObject.GetComponent<RectTransform>().sizeDelta.x;
			}

			// Minimum size of column
			result += _minimumColumnSizeInPx;

			// Space for checkbox
			if (_checkboxGo != null && _checkboxGo.activeSelf) {
				result += _elementWidth;
			}

			// Space for folders
			if (_collapseGameObject != null && _collapseGameObject.activeSelf) {
				result += _elementWidth;
			}

			return result;
		}

		/// <summary>
		/// An inactive checkbox is not counted by GetMinimumWidth. Its label is hidden, so only the
		/// box shows, and its minimum layout width is 32.
		/// </summary>
		public I_ALRAREL_Checkbox AddCheckbox(bool active) {
			var prefab = Resources.Load<GameObject>("CheckboxPrefab");
			_checkboxGo = GameObject.Instantiate(prefab);
			_checkboxGo.SetActive(active);
			_checkboxGo.transform.SetParent(_cellGameObject.transform);

			var fitter = _checkboxGo.AddComponent<ContentSizeFitter>();
			fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			SetSiblingPositions();

			var checkbox = _checkboxGo.GetComponent<ALRAREL_Checkbox>();
			checkbox._textComponent.gameObject.SetActive(false);

			HorizontalLayoutGroup group = checkbox.GetComponent<HorizontalLayoutGroup>();
			group.padding.left = 8;
			group.padding.right = 0;

			// Min indent
			LayoutElement layout = _checkboxGo.AddComponent<LayoutElement>();
			layout.minWidth = _elementWidth;

			return checkbox;
		}

		/// <summary>
		/// The object stays active, so it still counts in GetMinimumWidth and keeps its column
		/// aligned.
		/// </summary>
		public void SetCheckboxInvisible() {
			_checkboxGo.GetComponent<HorizontalLayoutGroup>().enabled = false;
			_checkboxGo.GetComponent<Toggle>().interactable = false;
			_checkboxGo.GetComponentInChildren<Image>().enabled = false;
		}

		/// <summary>
		/// Each call moves an object to the front, so the last one moved ends up first. The final
		/// order is indent, checkbox, collapse toggle, then the content.
		/// </summary>
		void SetSiblingPositions() {

			if (_collapseGameObject != null) {
				_collapseGameObject.transform.SetAsFirstSibling();
			}

			if (_checkboxGo != null) {
				_checkboxGo.transform.SetAsFirstSibling();
			}

			if (_indentGameObject != null) {
				_indentGameObject.transform.SetAsFirstSibling();
			}
		}

		/// <summary>
		/// Bound cells append their value, which makes them easier to tell apart than header cells.
		/// </summary>
		public override string ToString() {
			if (_cell != null) {
				return base.ToString() + ":" + _cell.GetValueAsString();
			}
			return base.ToString();
		}

		#endregion

		#region Private Members

		private ALRAREL_Table.CellType _cellType;
		private IUI_TableRow _parentRow;

		private GameObject _cellGameObject;
		private GameObject _cellContentGameObject;
		private RectTransform _contentRectTransform;
		private UnityEvent _onClicked = new UnityEvent();

		private ITableCell _cell;

		private GameObject _indentGameObject;

		private GameObject _checkboxGo;

		private GameObject _collapseGameObject;
		private Toggle _collapseToggle;

		private HorizontalLayoutGroup _horizontalLayoutGroup;

		/// <summary>
		/// Shared size for the checkbox and collapse toggle, the toggle's square size, and the cell
		/// height.
		/// </summary>
		private const int _elementWidth = 32;

		private float _maximumPreferredWidth = 100000;

		/// <summary>
		/// Rotations about Z for the collapse arrow: -90° when collapsed, -180° when expanded.
		/// </summary>
		private Quaternion _collapsedRotation = Quaternion.Euler(0, 0, -90);
		private Quaternion _uncollapsedRotation = Quaternion.Euler(0, 0, -180);

		private int _minimumColumnSizeInPx = 50; // https://material.io/design/layout/responsive-layout-grid.html#grid-specification

		#endregion

	}
}
