/*
 * Turns the header and rows edited in the inspector into a Table model and builds its visible rows
 * under a scroll view. SetupUI must run first to find the scroll view, its content and the header
 * container. InitializeUI then creates the model once, rebuilds the row objects when flagged, and
 * applies the resize, condensed and color settings. Each built UI row forwards its click, check,
 * hover and unhover events into four component-level events, so listeners added through the
 * AddListener methods stay attached when the rows are rebuilt. Settings and colors are kept in
 * fields so they can be applied again to a freshly built UI table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ALRAREL
{
    public class ALRAREL_Table : ALRAREL_Element, I_ALRAREL_Table
    {
        /// <summary>
        /// Kinds of cell content; TableCell switches on these to pick which value field is read,
        /// and the header uses them to describe each column.
        /// </summary>
        public enum CellType { TEXT, IMAGES, BOOL, ENUM }

        #region Private Variables

        private ScrollRect _scrollView;
        private GameObject _content;
        private Transform _headerContent;
        private IUI_Table _uiTable;
        private ITable _table;
        /// <summary>
        /// Set by SetupUI and CreateTableFromInspector, and cleared only after
        /// CreateTableGameObjects has built a UI table; InitializeUI rebuilds the row objects while
        /// it is true.
        /// </summary>
        private bool _recreateTableUIOnUpdate;

        /// <summary>
        /// Header and rows as authored in the inspector; CreateRowsFromInspector reads them
        /// whenever the model is built from here.
        /// </summary>
        [SerializeField][InspectorName("Table")] private TableInspector _tableInspector;
        /// <summary>
        /// Colors stored by SetColors so UpdateColors can apply them again after the UI table is
        /// rebuilt.
        /// </summary>
        private ColorBlock _rowColor;
        private Color _dividerColorHeader;
        private Color _dividerColor;

        [SerializeField] private bool _columnsResizable;
        [SerializeField] private bool _condensed;
        [SerializeField] private bool _horitontalCondensed;

        [Serializable]
        private class TableInspector
        {
            [SerializeField]
            public List<TableHeader> _header = new List<TableHeader>();
            [SerializeField]
            public List<TableRowInspector> _rows = new List<TableRowInspector>();
        }

        [Serializable]
        private class TableRowInspector
        {
            [SerializeField]
            public bool _checkbox;
            [SerializeField]
            public List<TableCell> _cells = new List<TableCell>();
            /// <summary>
            /// Nested entries become child rows of the TableRow built from this entry, to any
            /// depth.
            /// </summary>
            [SerializeField]
            public List<TableRowInspector> _rows = new List<TableRowInspector>();
        }

        /// <summary>
        /// These events belong to the component rather than to any UI table, and each rebuilt row
        /// is wired to invoke them, so external listeners need adding only once.
        /// </summary>
        private UI_TableRow.UnityEventTableRow _onTableRowClickEvent =
            new UI_TableRow.UnityEventTableRow();
        private UI_TableRow.UnityEventTableRowBool _onTableRowCheckedEvent =
            new UI_TableRow.UnityEventTableRowBool();
        private UI_TableRow.UnityEventTableRow _onTableRowHoverEvent =
            new UI_TableRow.UnityEventTableRow();
        private UI_TableRow.UnityEventTableRow _onTableRowUnhoverEvent =
            new UI_TableRow.UnityEventTableRow();
        #endregion

        #region Public Methods

        public override void SetupUI()
        {
            //get all components
            _scrollView = transform.GetComponentInChildren<ScrollRect>(true);
            _content = _scrollView.content.gameObject;
            // The header container is taken to be the first child; ClearTableContent empties it
            // together with the row content.
            _headerContent = transform.GetChild(0);

            _recreateTableUIOnUpdate = true;
        }

        public override void InitializeUI()
        {
            //create the table if not already existing
            if (_table == null)
            {
                var rows = CreateRowsFromInspector(_tableInspector._rows);
                _table = new Table(_tableInspector._header, rows.Cast<ITableRow>().ToList());
            }

            //update the table ui if requested
            if (_recreateTableUIOnUpdate)
            {
                CreateTableGameObjects(_table);
            }

            // Settings are applied with updateContentSize false so that the content size is
            // recalculated once below instead of up to twice.
            SetColumnsResizable(_columnsResizable);
            SetCondensed(_condensed, updateContentSize: false);
            SetHorizontalCondensed(_horitontalCondensed, updateContentSize: false);

            // _content is null until SetupUI has run, so sizing is skipped before then.
            if (_content != null)
            {
                UpdateContentSize();
            }

            UpdateColors();
        }

        private void UpdateContentSize()
        {
            var selfTransform = transform.GetComponent<RectTransform>();
            var contentTransform = _content.GetComponent<RectTransform>();

            // The content takes the element's own size; afterwards the condensed flags are pushed
            // to the UI table so its rows match the stored settings.
            contentTransform.sizeDelta = selfTransform.sizeDelta;
            //subtract scrollbar width!
            contentTransform.SetRight(20);

            if (_uiTable != null)
            {
                _uiTable.SetHorizontalCondensed(_horitontalCondensed);
                _uiTable.GetUIRows().ForEach(x => x.SetCondensed(_condensed));
            }
        }

        //creates the table
        public void CreateTableFromInspector()
        {
            // Unlike InitializeUI, this always rebuilds the model from the inspector, replacing
            // any table set in code, and then forces the row objects to be rebuilt.
            var rows = CreateRowsFromInspector(_tableInspector._rows);
            _table = new Table(_tableInspector._header, rows.Cast<ITableRow>().ToList());

            _recreateTableUIOnUpdate = true;

            InitializeUI();
        }

        private List<ITableRow> CreateRowsFromInspector(List<TableRowInspector> rows)
        {            
            // Recursive: each entry's nested rows are converted first and passed in as children,
            // so a two-level entry yields a TableRow whose child rows have their parent set; an
            // empty list yields an empty list.
            return rows.Select(x => (ITableRow) new TableRow(x._cells.Cast<ITableCell>().ToList(),
                 CreateRowsFromInspector(x._rows), x._checkbox)).ToList();
        }

        //recreate the actual UI components of the table
        public void CreateTableGameObjects(ITable table)
        {
            // The model is replaced and the old row objects are removed even when the table is
            // null or _content is missing.
            _table = table;
            ClearTableContent();

            if (table != null && _content != null)
            {
                //create the ui table
                _uiTable = new UI_Table(_headerContent, _content.transform, _table, _scrollView);

                //add event listeners for checkbox
                (_uiTable as UI_Table).GetUIHeaderRow().AddListenerOnChecked((x, selected) => OnTableRowChecked(x, selected));

                // The header row's check (wired just above) and every row's check both go through
                // OnTableRowChecked, so subscribers get both on one event.
                foreach (var row in _uiTable.GetUIRows())
                {
                    //these have a Click event handler
                    row.AddListenerOnClicked(x => _onTableRowClickEvent.Invoke(x));
                    row.AddListenerOnChecked((x, selected) => OnTableRowChecked(x, selected));
                    row.AddListenerOnHover(x => _onTableRowHoverEvent.Invoke(x));
                    row.AddListenerOnUnhover(x => _onTableRowUnhoverEvent.Invoke(x));
                }

                // StartCoroutine cannot run on an inactive object, and edit mode has no frame
                // loop, so in those cases the width is set at once; otherwise it waits for the end
                // of the frame and is skipped if the content was hidden meanwhile.
                if (Application.isPlaying && gameObject.activeInHierarchy)
                {
                    //call this on the next frame, because the table might not rendere and
                    //therefore be drawn at (0,0) in the hierarchy
                    StartCoroutine(WaitOneFrame(() =>
                    {
                        if (_uiTable.GetContentTransform().gameObject.activeInHierarchy)
                        {
                            _uiTable.SetDefaultTableWidth();
                        }
                    }));
                }
                else
                {
                    _uiTable.SetDefaultTableWidth();
                }
                // Cleared only on this path; with a null table or missing content the flag stays
                // set, and the next InitializeUI tries again.
                _recreateTableUIOnUpdate = false;

                // Applies the stored colors again because the new row objects start without them.
                UpdateColors();
            }
        }

        private void OnTableRowChecked(ITableRow x, bool selected)
        {
            _onTableRowCheckedEvent.Invoke(x, selected);
        }

        private void ClearTableContent()
        {
            if (_content == null)
            {
                return;
            }

            // Children are collected before any is destroyed so the transform enumeration is not
            // changed while it runs.
            var removeItems = new List<GameObject>();
            foreach (Transform item in _content.transform)
            {
                removeItems.Add(item.gameObject);
            }
            foreach (Transform item in _headerContent.transform)
            {
                removeItems.Add(item.gameObject);
            }

            // Destroy defers removal to the end of the frame and is allowed only in play mode;
            // edit mode needs DestroyImmediate.
            if (Application.isPlaying)
            {
                removeItems.ForEach(x => Destroy(x));
            } else
            {
                removeItems.ForEach(x => DestroyImmediate(x));
            }
        }

        public List<CellType> GetHeaderDefinition()
        {
            // Needs the model to exist; gives one entry per column in header order, e.g. headers
            // Name (TEXT) and Done (BOOL) give [TEXT, BOOL].
            return _table.GetHeader().Select(x => x.GetCellType()).ToList();
        }

        public override void SetFonts()
        {
            // Fonts are looked up even without a UI table but are applied only once one exists.
            var fontHeader = Fonts.GetFont(FontType.TITLE1, FontColor.PRIMARY);

            var fontRow = Fonts.GetFont(FontType.BODY1, FontColor.PRIMARY);

            if (_uiTable != null)
            {
                _uiTable.SetFonts(fontHeader, fontRow);
            }

        }

        public void UpdateColors()
        {
            if (_uiTable != null)
            {
                _uiTable.SetColors(_dividerColorHeader, _dividerColor, _rowColor);
            }
        }

        public override void SetColors(SchemeType scheme)
        {
            // The header divider color comes from the same scheme with the header flag set, so
            // header and row dividers can differ.
            _rowColor = UI_TableRow.GetRowColor(scheme);
            _dividerColorHeader = UI_TableRow.GetDividerColor(scheme, true);
            _dividerColor = UI_TableRow.GetDividerColor(scheme, false); 
            UpdateColors();
        }

        private IEnumerator WaitOneFrame(Action action)
        {
            // WaitForEndOfFrame resumes after this frame has rendered, by which time the new
            // layout has its real positions.
            yield return new WaitForEndOfFrame();
            action.Invoke();
        }
        #endregion

        #region Public Methods

        public void AddListenerOnRowClicked(UnityAction<ITableRow> action)
        {
            _onTableRowClickEvent.AddListener(action);
        }

        public void AddListenerOnRowChecked(UnityAction<ITableRow, bool> action)
        {
            _onTableRowCheckedEvent.AddListener(action);
        }

        public void AddListenerOnRowHovered(UnityAction<ITableRow> action)
        {
            _onTableRowHoverEvent.AddListener(action);
        }

        public void AddListenerOnRowUnhovered(UnityAction<ITableRow> action)
        {
            _onTableRowUnhoverEvent.AddListener(action);
        }

        public override void RemoveAllListeners()
        {
            // Besides the element's own listeners, the four table events are cleared, so row
            // events reach no one until listeners are added again.
            base.RemoveAllListeners();

            _onTableRowClickEvent.RemoveAllListeners();
            _onTableRowCheckedEvent.RemoveAllListeners();
            _onTableRowHoverEvent.RemoveAllListeners();
            _onTableRowUnhoverEvent.RemoveAllListeners();
        }

        public void SetColumnsResizable(bool value)
        {
            // Stored first, so InitializeUI applies the value again after a rebuild even if no UI
            // table exists yet.
            _columnsResizable = value;
            if (_uiTable != null)
            {
                _uiTable.SetColumnsResizable(_columnsResizable);
            }
        }

        public void SetChecked(List<ITableRow> rows, bool value, bool ignoreListeners = false)
        {
            // Needs a built UI table. Contains compares the data rows the UI rows were built from,
            // by reference for TableRow, which does not override Equals. Rows not in the table and
            // rows that cannot be checked are skipped, and each lookup scans the given list, so
            // the cost grows with table rows times list size.
            _uiTable.GetUIRows().Where(x => rows.Contains(x.GetTableRow()) 
                && x.CanBeChecked())
                .ToList().ForEach(x => x.SetChecked(value, ignoreListeners));
        }

        public void SetAllChecked(bool value, bool ignoreListeners = false)
        {
            // The header checkbox is set too, so its state agrees with the rows; ignoreListeners
            // is passed to every call.
            _uiTable.GetHeaderRow().SetChecked(value, ignoreListeners);
            _uiTable.GetUIRows().Where(x => x.CanBeChecked())
                .ToList().ForEach(x => x.SetChecked(value, ignoreListeners));
        }

        public void SetCondensed(bool condensed, bool updateContentSize = true)
        {
            // With updateContentSize false only the flag is stored, and the resize is left to a
            // later UpdateContentSize call, as InitializeUI does.
            _condensed = condensed;
            if (_content != null && updateContentSize)
            {
                UpdateContentSize();
            }
        }

        public void SetHorizontalCondensed(bool condensed, bool updateContentSize = true)
        {
            // Same as SetCondensed, for the horizontal flag that UpdateContentSize passes to the
            // UI table.
            _horitontalCondensed = condensed;
            if (_content != null && updateContentSize)
            {
                UpdateContentSize();
            }
        }
        #endregion
    }
}
