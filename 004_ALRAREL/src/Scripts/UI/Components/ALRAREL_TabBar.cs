/*
 * Builds and runs a tab strip whose buttons are instantiated from a resource prefab into a
 * container nested under a scroll viewport, and tracks which tab label is current. SetupUI must
 * run first to locate the viewport and container; until then the setters only store their values,
 * and InitializeUI later applies them, re-collects the buttons from the container's children and
 * re-applies the disabled tabs. Each button reports toggles back through OnTabToggled, which
 * updates the current label and raises the serialized string event. Tabs are matched by label
 * ignoring case, and the list of disabled names is kept apart so it survives rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ALRAREL.Events;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// UI component representing a tab bar with tab buttons. It shows / hides content
    /// gameObjects based on which tabButton is toggled. Tab bar can be scrollable and tab buttons fixed in width.
    /// </summary>
    [ExecuteInEditMode]
    public class ALRAREL_TabBar : ALRAREL_Element, I_ALRAREL_TabBar, IScrollHandler
    {

        //=========================//
        //      EDITOR FIELDS      //
        //=========================//

        [SerializeField] private bool                           _vertical;
        /// <summary>
        /// When true, the toggle group lets every tab be off at once; it is pushed to the group in
        /// SetAllowSwitchOff.
        /// </summary>
        [SerializeField] private bool                           _allowSwitchOff;
        /// <summary>
        /// Enables the viewport mask and the ScrollRect axis; when false the scroll wheel switches
        /// tabs instead (see OnScroll).
        /// </summary>
        [SerializeField] private bool                           _scrollable = true;
        /// <summary>
        /// The last requested or toggled label, which may name a tab that does not exist
        /// (SetCurrentTab stores it regardless).
        /// </summary>
        [SerializeField] private string                         _currentTabLabel;
        [SerializeField] private SizeMode                       _sizeMode = default;
        [SerializeField] private Alignment                      _alignment = Alignment.CENTER;
        /// <summary>
        /// Serialized tab definitions used by CreateTabsFromButtonInfos and to link content objects
        /// to buttons by label in UpdateTabButtons.
        /// </summary>
        [SerializeField] private List<ALRAREL_TabButton.TabButtonInfo> _buttonInfoList = new List<ALRAREL_TabButton.TabButtonInfo>();
        /// <summary>
        /// Raised with the new label only when a toggle-on changes the current tab.
        /// </summary>
        [SerializeField] private UnityEventString               _changeEvent = new UnityEventString();

        //===========================//


        //=========================//
        //     PRIVATE FIELDS      //
        //=========================//

        private TextAlignmentOptions            _tabButtonTextAlignment = TextAlignmentOptions.Center;
        /// <summary>
        /// Names of tabs switched off through SetTabEnabled, kept so SetInactiveTabButtons can hide
        /// them again after a rebuild.
        /// </summary>
        private List<String>                    _inactiveTabs           = new List<string>();
        /// <summary>
        /// Buttons in container sibling order as of the last rebuild; GetNextActiveTabString relies
        /// on its indexes matching GetTabLabelList.
        /// </summary>
        private List<I_ALRAREL_TabButton>          _tabButtons             = new List<I_ALRAREL_TabButton>();
        private GameObject                      _tabButtonPrefab;
        private GameObject                      _tabButtonContainer;
        private GameObject                      _scrollViewport;
        private ToggleGroup                     _toggleGroup;
        /// <summary>
        /// Used as the container width in vertical mode and passed to each new button in AddTab.
        /// </summary>
        public int                              _minTabBarWidth         = 62; // Min width
        /// <summary>
        /// Pixel height per size mode, applied to the bar, container, viewport and every button;
        /// for example CONDENSED gives 40.
        /// </summary>
        private Dictionary<SizeMode, int>        _tabHeights             = new Dictionary<SizeMode, int>
                                                                        {
                                                                            { SizeMode.ACCESSBAR, 72 },
                                                                            { SizeMode.DEFAULT, 56 },
                                                                            { SizeMode.CONDENSED, 40 },
                                                                            { SizeMode.SUPERCONDENSED, 28 }
                                                                        };
        /// <summary>
        /// Children queued for destruction; Destroy is deferred to the end of the frame, so
        /// UpdateTabButtons skips these while they are still parented.
        /// </summary>
        private List<GameObject>                _destroyableTabButtons = new List<GameObject>();
        private Mask                            _scrollMask;
        private Image                           _scrollViewportImage;
        //=========================//


        public enum SizeMode
        {
            DEFAULT,
            CONDENSED,
            SUPERCONDENSED,
            ACCESSBAR
        }

        public enum Alignment
        {
            LEFT,
            CENTER,
            RIGHT
        }


        /// <summary>
        /// Expects the first child to be the viewport and its first child to be the button
        /// container; a different hierarchy makes these lookups fail or pick the wrong objects.
        /// </summary>
        public override void SetupUI()
        {
            _tabButtonPrefab = Resources.Load<GameObject>("TabButtonPrefab");
            _tabButtonPrefab.ArgumentNotNull("_tabButtonPrefab");

            _scrollViewport = transform.GetChild(0).gameObject;
            _tabButtonContainer = _scrollViewport.transform.GetChild(0).gameObject;
            _toggleGroup = _tabButtonContainer.GetOrAddComponent<ToggleGroup>();

            AdjustTransform();
            // The mask clips buttons scrolled outside the viewport, and the Image added below
            // gives it a graphic to clip with, hidden by showMaskGraphic being false.
            _scrollMask = _scrollViewport.GetOrAddComponent<Mask>();
            _scrollMask.showMaskGraphic = false;
            _scrollViewportImage = _scrollViewport.GetOrAddComponent<Image>();
        }


        public void OnValidate()
        {
            // Inspector edits are applied through the base element's deferred update rather than
            // at once.
            UpdateNextFrame();
        }


        public override void InitializeUI()
        {
            // Each setter stores its value and, now that SetupUI has found the container, pushes
            // it to the components.
            SetAllowSwitchOff(_allowSwitchOff);
            SetScrollable(_scrollable);
            SetSize(_sizeMode);
            SetAlignment(_alignment);

            // Buttons are only re-collected and the current tab restored in play mode, so edit
            // mode leaves the hierarchy as authored.
            if (Application.isPlaying)
            {
                UpdateTabButtons();
                if(_tabButtons.Any() && this.HasTab(_currentTabLabel)) this.SetCurrentTab(_currentTabLabel);
            }

            SetInactiveTabButtons();

            // Rebuilds the parent's layout at once so surrounding elements take the bar's new size
            // this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
        }


        private void SetInactiveTabButtons()
        {
            if (_tabButtons == null || !_tabButtons.Any()) return;

            foreach (string inactiveTabName in _inactiveTabs)
            {
                // Matches by GameObject name, which AddTab sets to the tab's label.
                _tabButtons.Where(x => x.GetGameObject().name == inactiveTabName).ToList().ForEach(x => {x.SetActive(false);});
            }
        }


        /// <summary>
        /// With the container not yet found, only the mode is stored; InitializeUI applies it
        /// later.
        /// </summary>
        public void SetSize(SizeMode sizeMode)
        {
            _sizeMode = sizeMode;
            if(_tabButtonContainer == null) return;
            GetComponent<RectTransform>().SetHeight(_tabHeights[sizeMode]);
            _tabButtonContainer.GetComponent<RectTransform>().SetHeight(_tabHeights[sizeMode]);
            // In horizontal mode the viewport shares the bar height; in vertical mode its height
            // is left to the layout.
            if(!_vertical) _scrollViewport.GetComponent<RectTransform>().SetHeight(_tabHeights[sizeMode]);
        }


        private void SetAllowSwitchOff(bool allowSwitchOff)
        {
            _allowSwitchOff = allowSwitchOff;
            if(_toggleGroup != null) _toggleGroup.allowSwitchOff = _allowSwitchOff;
        }


        private void SetScrollable(bool scrollable)
        {
            _scrollable = scrollable;
            if (_scrollMask != null)
            {
                _scrollMask.enabled = _scrollable;
                // The Image is toggled with the mask because it exists only to give the mask a
                // graphic.
                _scrollViewportImage.enabled = _scrollable;
            }
        }


        public void SetAlignment(Alignment alignment)
        {
            _alignment = alignment;
            // Waits for SetupUI like the other setters; the stored value is applied in
            // InitializeUI.
            if (_tabButtonContainer != null) AdjustAlignment(_alignment);
        }

        /// <summary>
        /// Rebuilds _tabButtons from the container's current children in sibling order, so it also
        /// picks up buttons placed by hand or reordered in the hierarchy.
        /// </summary>
        private void UpdateTabButtons()
        {
            if (_tabButtonContainer == null) return;

            _tabButtons.Clear();

            foreach (Transform child in _tabButtonContainer.transform)
            {
                // Do not interact with delete tabButtons and only take those which are ALRAREL_TabButton
                if (_destroyableTabButtons.Contains(child.gameObject)) continue;
                var tabButton = child.GetComponent<ALRAREL_TabButton>();
                if (tabButton == null) continue;

                try 
                { 
                    // First throws when no info has this label; the catch below then leaves the
                    // button without linked content instead of failing the rebuild.
                    _buttonInfoList.First(x => x.label == tabButton.GetLabel());
                    tabButton.SetContentGameObject(_buttonInfoList.First(x => x.label == tabButton.GetLabel()).gameObject);
                }
                catch(Exception) { } // No full rebuild is needed, if a new tab button prefab was added to the tabbar or not linked yet. 
                                    // The code asumes - tab button == info.label. Tabbar content will kind of shuffle if info.label doesn't exist.

                tabButton.SetToggleGroup(_toggleGroup);
                tabButton.SetHeight(_tabHeights[_sizeMode]);
                // The button's own InitializeUI is run so the toggle group and height set above
                // take effect.
                tabButton.InitializeUI();
                //Readds the existing tab as active listener. Prevents shuffling out of order
                tabButton.AddListener(toggled => OnTabToggled(tabButton.GetLabel(), toggled));
                _tabButtons.Add(tabButton);
            }
        }


        private void OnTabToggled(string label, bool toggled)
        {
            label.ArgumentNotNull("label");
            // Toggle-offs are ignored because the group turns the old tab off as it turns the new
            // one on, and only the newly selected tab matters.
            if (!toggled) return;
            // The event fires only on a real change, so reselecting the current tab is silent.
            if (_currentTabLabel != label) _changeEvent.Invoke(label);
            _currentTabLabel = label; // Always update label
        }


        // Left, right, or center alignment
        private void AdjustAlignment(Alignment alignment)
        {
            RectTransform rt = _tabButtonContainer.GetComponent<RectTransform>();
            // Sets the pivot on the stacking axis only: LEFT gives 0, CENTER 0.5, RIGHT 1; in
            // vertical mode LEFT maps to y 0, the bottom.
            switch (alignment)
            {
                case Alignment.LEFT:
                    rt.pivot = _vertical ? new UnityEngine.Vector2(rt.pivot.x, 0) : new UnityEngine.Vector2(0, rt.pivot.y);
                    break;
                case Alignment.CENTER:
                    rt.pivot = _vertical ? new UnityEngine.Vector2(rt.pivot.x, 0.5f) : new UnityEngine.Vector2(0.5f, rt.pivot.y);
                    break;
                case Alignment.RIGHT:
                    rt.pivot = _vertical ? new UnityEngine.Vector2(rt.pivot.x, 1) : new UnityEngine.Vector2(1, rt.pivot.y);
                    break;
            }
        }


        // If scroll, use scroll rect. Choose H or V layout group
        private void AdjustTransform()
        {
            RectTransform tabButtonRT = _tabButtonContainer.GetOrAddComponent<RectTransform>();
            // Assumes a ContentSizeFitter already sits on the bar; the fitter sizes the bar to its
            // content on the cross axis only.
            ContentSizeFitter csf = gameObject.GetComponent<ContentSizeFitter>();
            if (_vertical)
            {
                tabButtonRT.SetWidth(_minTabBarWidth);
                csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                csf.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            else
            {
                tabButtonRT.SetHeight(_tabHeights[_sizeMode]);
                csf.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            }


            RectTransform vlgRT = _tabButtonContainer.GetOrAddComponent<RectTransform>();
            VerticalLayoutGroup VLG = _tabButtonContainer.GetComponent<VerticalLayoutGroup>();
            HorizontalLayoutGroup HLG = _tabButtonContainer.GetComponent<HorizontalLayoutGroup>();

            // Layout group must be changed
            if (_vertical && HLG || !_vertical && VLG)
                GameObject.DestroyImmediate(_tabButtonContainer.GetComponent<LayoutGroup>());

            HorizontalOrVerticalLayoutGroup hvlg = null;
            // The viewport is expected to carry a layout group whose child alignment pins the
            // container to the top.
            var sv = _scrollViewport.GetComponent<LayoutGroup>();
            
            if (_vertical)
            {
                hvlg = _tabButtonContainer.GetOrAddComponent<VerticalLayoutGroup>();
                vlgRT.SetWidth(tabButtonRT.rect.width);
                hvlg.childControlWidth = false;
                vlgRT.pivot = new Vector2(0, 1);
                sv.childAlignment = TextAnchor.UpperLeft;
            }
            else
            {
                vlgRT.pivot = new Vector2(0.5f, 0.5f); // Making width expand to acommodate for extra tabs
                hvlg = _tabButtonContainer.GetOrAddComponent<HorizontalLayoutGroup>();
                vlgRT.SetHeight(tabButtonRT.rect.height);
                hvlg.childControlWidth = false;
                sv.childAlignment = TextAnchor.UpperCenter;
            }



            // These apply to whichever group was chosen, so childControlWidth ends true in both
            // orientations because they run after the branch.
            hvlg.padding = new RectOffset(0, 0, 0, 0);
            hvlg.spacing = 0;
            hvlg.childControlHeight = true;
            hvlg.childControlWidth = true;
            hvlg.childForceExpandHeight = true;
            hvlg.childForceExpandWidth = true;

            ScrollRect scroll = gameObject.GetOrAddComponent<ScrollRect>();
            // Scrolling runs only along the stacking axis; with scrolling off both axes are
            // frozen.
            if (_scrollable)
            {
                scroll.horizontal = !_vertical;
                scroll.vertical = _vertical;
            }
            else
            {
                scroll.horizontal = scroll.vertical = false;
            }

            // Scrollview content viewfit parentsize                                                                      
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            if (rt != null) rt.pivot = new Vector2(0.5f, 0.5f);
            // Play mode defers the rebuild to the next layout pass, while edit mode rebuilds at
            // once.
            if (Application.isPlaying) LayoutRebuilder.MarkLayoutForRebuild(rt);
            else LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
        }


        /// <summary>
        /// Clears the existing tab buttons.
        /// </summary>
        public void ClearTabButtons()
        {
            // Every child of the container is queued and destroyed, including any not created by
            // AddTab.
            _tabButtons.Clear();
            _destroyableTabButtons = new List<GameObject>();

            foreach (Transform child in _tabButtonContainer.transform) _destroyableTabButtons.Add(child.gameObject);

            // Listeners are removed first so the buttons, which stay alive until Destroy
            // completes, call back no more.
            _destroyableTabButtons.Where(x => x.GetComponent<Toggle>() != null).ToList().ForEach(x => { x.GetComponent<Toggle>().onValueChanged.RemoveAllListeners(); });
            // DestroyImmediate is used in edit mode because Unity does not allow Destroy there.
            if (Application.isPlaying) _destroyableTabButtons.ForEach(x => {Destroy(x);});
            else _destroyableTabButtons.ForEach(x => { DestroyImmediate(x);});
        }


        public void CreateTabsFromButtonInfos()
        {
            // Rebuilds every button from the serialized list, then re-runs InitializeUI to restore
            // settings, the current tab and disabled tabs.
            this.SetTabs(_buttonInfoList);
            this.InitializeUI();
        }


        /// <summary>
        /// Adds a new tab.
        /// </summary>
        /// <returns>The added tab button.</returns>
        /// <param name="info">Info of the new tab button.</param>
        public I_ALRAREL_TabButton AddNewTab(ALRAREL_TabButton.TabButtonInfo info)
        {
            info.ArgumentNotNull(nameof(info));
            I_ALRAREL_TabButton tabButton = AddTab(info);
            // The full InitializeUI re-collects all buttons, so the new one is re-linked to its
            // content and re-listened like the rest.
            InitializeUI();
            return tabButton;
        }


        private I_ALRAREL_TabButton AddTab(ALRAREL_TabButton.TabButtonInfo info)
        {
            GameObject newTabButton = null;
            newTabButton = Instantiate(_tabButtonPrefab);

            newTabButton.transform.SetParent(_tabButtonContainer.transform);
            // The content starts hidden so it does not show before its tab is selected.
            if (info.gameObject != null) info.gameObject.SetActive(false); // Make sure content object is deactivated
            newTabButton.name = info.label;

            ALRAREL_TabButton uiTabButton = newTabButton.GetComponent<ALRAREL_TabButton>();
            uiTabButton.SetInfo(info);

            uiTabButton.SetVertical(_vertical, _minTabBarWidth);
            uiTabButton.SetToggleGroup(_toggleGroup);
            uiTabButton.SetAlignment(_tabButtonTextAlignment);
            uiTabButton.SetHeight(_tabHeights[_sizeMode]);

            uiTabButton.InitializeUI();
            // Clearing listeners first leaves exactly one OnTabToggled callback from this bar on
            // the new button.
            uiTabButton.RemoveAllListeners();

            // Re-add existing tabs as active listener. Prevents shuffling out of order
            uiTabButton.AddListener(toggled => OnTabToggled(uiTabButton.GetLabel(), toggled));

            // Add to list of child button objects
            _tabButtons.Add(uiTabButton);
            return uiTabButton;
        }



        /// <summary>
        /// Sets the button names for the tab bar. Clears any existing tab buttons first.
        /// </summary>
        public List<I_ALRAREL_TabButton> SetTabs(List<ALRAREL_TabButton.TabButtonInfo> tabButtonInfos)
        {
            // Clears and rebuilds but does not re-run InitializeUI; the returned list is the bar's
            // live _tabButtons list.
            tabButtonInfos.ArgumentNotNull(nameof(tabButtonInfos));

            ClearTabButtons();
            foreach (ALRAREL_TabButton.TabButtonInfo info in tabButtonInfos) AddTab(info); // Set buttons             
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
            return _tabButtons;
        }


        public void SetCurrentTab(string label)
        {
            label.ArgumentNotNull(nameof(label));

            // Lookup ignores case, so "Home" finds a tab labelled "home".
            var tabButton = _tabButtons.FirstOrDefault(x => x.GetLabel().Equals(label, StringComparison.OrdinalIgnoreCase));
            if (tabButton != null && !tabButton.IsDisabled())
            {
                tabButton.SetToggled(true, false);
                LayoutRebuilder.MarkLayoutForRebuild(_tabButtonContainer.GetComponent<RectTransform>());
            }
            else if(tabButton != null && tabButton.IsDisabled()) Debug.LogWarning("Trying to set tab '"+ label +"' but is disabled!");
            else Debug.LogWarning("Trying to set tab '"+ label +"' but does not exist!");

            // Stored even when the tab is missing or disabled, so GetSelectedTabLabel returns the
            // requested label in those cases.
            _currentTabLabel = label;
        }


        /// <summary>
        /// Sorts the tab buttons alphabetically.
        /// </summary>
        public void SortTabsByName()
        {
            // Moving each tab to the last sibling in sorted order leaves them sorted: C, A, B
            // becomes A, B, C after moving A, then B, then C; only the hierarchy changes, not
            // _tabButtons.
            List<string> unsortedList = _tabButtons.Select(x => x.GetLabel()).ToList();
            foreach (var label in unsortedList.OrderBy(x => x))
                _tabButtons.First(x => x.GetLabel().Equals(label, StringComparison.OrdinalIgnoreCase)).GetGameObject().transform.SetAsLastSibling();
        }


        public void SetTabEnabled(string name, bool active)
        {
            name.ArgumentNotNull(nameof(name));

            // The name is recorded so the state survives rebuilds that re-run
            // SetInactiveTabButtons.
            if(!active && !_inactiveTabs.Contains(name)) _inactiveTabs.Add(name);
            else if(_inactiveTabs.Contains(name) & active) _inactiveTabs.Remove(name);

            if (HasTab(name))
            {
                // GetTabId matches on the short description text, while HasTab above matches
                // labels, so the two must agree for the GameObject to be toggled here.
                int tabId = GetTabId(name);
                if (tabId != -1 && tabId < _tabButtons.Count) _tabButtons[tabId].GetGameObject().SetActive(active);
            }

            // Re-collects the buttons so _tabButtons matches the container's current sibling
            // order.
            UpdateTabButtons(); //Handles weird ordering issue
        }


        /// <summary>
        /// Gets all the names of tab buttons as a list.
        /// </summary>
        public List<string> GetTabLabelList()
        {
            if (!_tabButtons.Any()) return new List<string>();

            return _tabButtons.Select(x => x.GetLabel()).ToList();
        }


        private int GetTabId(string name)
        {
            name.ArgumentNotNull(nameof(name));

            // Compares through ToLower on both sides; -1 means no match and is logged.
            I_ALRAREL_TabButton tab_button = _tabButtons.FirstOrDefault(x => x.GetShortDescriptionText().ToLower() == name.ToLower());
            if (tab_button == null) 
            {
                Debug.LogWarning("ALRAREL_TabBar - GetTabId : Tab with name '" + name + "' not found!");
                return -1;
            }
            else 
            {
                int tab_id = _tabButtons.IndexOf(tab_button);
                return tab_id;
            }
        }

        /// <summary>
        /// Adds the tab change listener.
        /// </summary>
        public void AddListener(UnityAction<string> action)
        {
            action.ArgumentNotNull(nameof(action));
            _changeEvent.AddListener(action);
        }


        public void SetTabAsLast(string label)
        {
            label.ArgumentNotNull(nameof(label));
            // Only warns on an empty bar; the lookup below then finds nothing and returns.
            if (!_tabButtons.Any()) Debug.LogWarning("No tabs existing!");

            var tabButton = _tabButtons.FirstOrDefault(x => x.GetLabel().Equals(label, StringComparison.OrdinalIgnoreCase));

            if (tabButton == null)
            {
                Debug.LogWarning("Tab '"+ label +"' does not exist!");
                return;
            }
            // Moves the button to the end of the layout; _tabButtons keeps its order until the
            // next UpdateTabButtons.
            tabButton.GetGameObject().transform.SetAsLastSibling();
        }


        /// <summary>
        /// Does a tab exist by that name?
        /// </summary>
        /// <returns>True if tab exists, false otherwise</returns>
        public bool HasTab(string label)
        {
            label.ArgumentNotNull(nameof(label));

            // Case-insensitive; null means no label matched.
            string name = _tabButtons.Select(x => x.GetLabel()).ToList().FirstOrDefault(x => x.Equals(label, StringComparison.OrdinalIgnoreCase));
            return name != null;
        }


        /// <summary>
        /// Returns the label of the currently selected tab button.
        /// </summary>
        public string GetSelectedTabLabel()
        {
            return _currentTabLabel;
        }

        #region Event Interfaces and Handlers

        // Changes the tab when scrolling with the scroll wheel when not in scroll view
        public void OnScroll(PointerEventData eventData)
        {
            // A scrollable bar leaves the wheel to its ScrollRect; otherwise a downward wheel
            // (negative y) selects the next tab and upward the previous.
            if(eventData.scrollDelta.magnitude == 0 || _scrollable) return;
            bool increase = eventData.scrollDelta.y < 0;
            var nextActiveTabString = GetNextActiveTabString(increase);
            this.SetCurrentTab(nextActiveTabString);
        }

        /// <summary>
        /// Walks from the current tab one step at a time, clamped to the ends, until it finds an
        /// active button; for tabs A, B, C with B current and C inactive, increasing clamps at C
        /// each pass, runs out its 100 tries and returns B.
        /// </summary>
        string GetNextActiveTabString(bool increase)
        {
            List<string> tabNames = this.GetTabLabelList();
            int oldTabId = tabNames.IndexOf(_currentTabLabel);
            int tabId = oldTabId;
            int i;
            for (i = 0; i < 100; ++i)
            {
                tabId += (increase) ? 1 : -1;
                tabId = Mathf.Clamp(tabId, 0, tabNames.Count - 1);
                if (_tabButtons[tabId].IsActive()) // Skip through disabled tab buttons --> the "Disabled toggle"
                    break;
            }
            if (i >= 100)
                tabId = oldTabId; // In case no active tab is found

            return tabNames[tabId];
        }




        #endregion
        // _____________________ Event Interface and Handlers
    }
}
