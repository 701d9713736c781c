/*
 * Grid of toggle buttons built from a serialized list of icon data, with the chosen index and text
 * reported through Unity events. SetupUI must run first: it fetches the ToggleGroup and
 * GridLayoutGroup from the content object and loads the button prefab, and CreateIconList does
 * nothing beyond clearing children if the group is missing. CreateIconList instantiates one button
 * per entry and wires its callbacks back to this component, which finds the entry's index with
 * IndexOf. The selected index lives in one field, with -1 meaning no selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static ALRAREL.Events;

namespace ALRAREL
{
    public class ALRAREL_GridSelect : ALRAREL_Element, I_ALRAREL_GridSelect
    {
        [Serializable]
        public struct IconData
        {
            public string _text;
            public Sprite _sprite;
            public Color _spriteColor;
            public ALRAREL_ToolTip.Info _toolTipInfo;
        }

        [SerializeField] private GameObject _content;
        [SerializeField] private int _fixedColumnCount = 4;
        [SerializeField] private List<IconData> _iconList = new List<IconData>();
        [SerializeField] private bool _preserveAspectOfIcons = true;

        [SerializeField] private UnityEventIntString _onChangedEvent;
        [SerializeField] private UnityEventIntString _onClickedEvent;
        [SerializeField] private UnityEventStringSprite _onItemPointerEnterEvent;
        [SerializeField] private UnityEventStringSprite _onItemPointerExitEvent;
        internal List<ALRAREL_ToolButton> _iconToggles = new List<ALRAREL_ToolButton>();

        private ToggleGroup _toggleGroup;
        private GridLayoutGroup _gridLayoutGroup;

        /// <summary>
        /// -1 means nothing is selected; SetSelected may store any index, so readers such as
        /// GetCurrentString and InitializeUI check it against the list length.
        /// </summary>
        private int _selected = -1;
        private GameObject _toolButtonPrefab;

        public override void SetupUI()
        {
            _toggleGroup = _content.GetComponent<ToggleGroup>();
            // Allowing switch-off lets the group have no toggle on, which a selection of -1 relies
            // on.
            _toggleGroup.allowSwitchOff = true;

            _gridLayoutGroup = _content.GetComponent<GridLayoutGroup>();
            _gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            // The grid is held to a fixed number of columns from _fixedColumnCount, and rows grow
            // as more icons are added.
            _gridLayoutGroup.constraintCount = _fixedColumnCount;

            _toolButtonPrefab = Resources.Load<GameObject>("ToolButtonPrefab");
        }

        public override void InitializeUI()
        {
            CreateIconList(_iconList);
            SetPreserveAspectOfIcons(_preserveAspectOfIcons);

            // A stored selection is restored only when it is a valid index into the list, e.g. 2
            // with three entries but not 3.
            if (_iconList.Any() && _selected != -1 && _iconList.Count > _selected)
            {
                SetSelected(_selected);
            }
        }

        public void SetPreserveAspectOfIcons(bool preserveAspect)
        {
            _preserveAspectOfIcons = preserveAspect;
            foreach (ALRAREL_ToolButton child in _iconToggles)
                    child.SetPreserveAspect(_preserveAspectOfIcons);
        }

        public override void SetColors(SchemeType scheme)
        {
            // Each Scrollbar under this object gets a translucent background on its own Image and
            // the scheme's colour block for its states.
            foreach (var scrollbar in GetComponentsInChildren<Scrollbar>())
            {
                (scrollbar.gameObject.GetComponent<Image>()).color = GetBackgroundColor(scheme);
                scrollbar.colors = GetColors(scheme);
            }
        }

        public void CreateIconList(List<IconData> newIconList)
        {
            Ensure.ArgumentNotNull(newIconList, "newIconList");
            _iconList = newIconList;
            
            ClearChildTransforms();
            // Children are cleared before this check, so without the group from SetupUI the call
            // only empties the content and keeps the new list.
            if (_toggleGroup == null) return;
            _iconToggles = new List<ALRAREL_ToolButton>();

            // Create new icons / toggles. They will automatically expand the scrollbar if needed!
            for (var i = 0; i < newIconList.Count; i++)
            {
                var iconData = newIconList[i];
                var newObj = Instantiate(_toolButtonPrefab);
                // The object takes the raw text as its name, while the label shows underscores as
                // spaces, so 'Move_Tool' is displayed as 'Move Tool'.
                newObj.name = iconData._text;
                var toggle = newObj.GetComponent<ALRAREL_ToolButton>();
                toggle.SetToggleGroup(_toggleGroup);
                toggle.transform.SetParent(_content.transform);

                toggle.SetText(iconData._text.Replace('_', ' '));
                toggle.SetToolIcon(iconData._sprite);
                toggle.SetToolIconColor(iconData._spriteColor);
                toggle.SetPreserveAspect(_preserveAspectOfIcons);

                if (iconData._toolTipInfo != null) toggle.SetToolTipInfo(iconData._toolTipInfo);

                toggle.SetCanBeToggled(true);

                // The button for the stored index starts toggled with listeners ignored, so
                // building the list raises no changed event.
                if (i == _selected) toggle.SetToggled(true, true);

                // Each callback captures its own copy of the entry, since iconData is declared
                // inside the loop.
                toggle.AddListenerToPointerClicked(() => { OnToolButtonClicked(iconData); });
                toggle.AddListener(b => { if (b) OnToolButtonSelected(iconData); });
                toggle.AddListenerToPointerEnter(() => { OnItemPointerEnter(iconData._text, iconData._sprite); });
                toggle.AddListenerToPointerExit(() => { OnItemPointerExit(iconData._text, iconData._sprite); });
                _iconToggles.Add(toggle);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        private void ClearChildTransforms()
        {
            var destroyList = new List<GameObject>();

            // Remove listeners
            foreach (ALRAREL_ToolButton toggle in _iconToggles) toggle.RemoveAllListeners();
            
            // Clear icon toggles
            _iconToggles.Clear();

            // Find all child objects to destroy
            foreach (Transform child in _content.transform) destroyList.Add(child.gameObject);

            // Destroy the objects
            foreach (GameObject child in destroyList)
            {
                    // Destroy is deferred and meant for play mode, while DestroyImmediate is used
                    // in edit mode; children were collected first so the transform is not altered
                    // while being iterated.
                    if (Application.isPlaying)
                        Destroy(child);
                    else
                        DestroyImmediate(child);
            }
        }

        private void OnToolButtonClicked(IconData iconData)
        {
            // IndexOf compares the struct field by field, so if two entries hold identical data
            // both buttons report the index of the first.
            _onClickedEvent.Invoke(_iconList.IndexOf(iconData), iconData._text);
        }

        private void OnToolButtonSelected(IconData iconData)
        {
            int index = _iconList.IndexOf(iconData);

            // The changed event fires only when the index differs from the stored one, so
            // reselecting the current entry raises no changed event.
            if (index != _selected)
            {
                _selected = index;
                _onChangedEvent.Invoke(index, iconData._text);
            }
        }

        public void SetSelected(int index, bool ignoreListeners = false)
        {
            // _selected is set before the toggle, so a selection callback for this same index
            // finds no change and raises no changed event; the index is stored even when it is
            // past the end of the button list.
            _selected = index;
            if (_iconToggles.Any() && _iconToggles.Count > index)
            {
                _iconToggles[index].SetToggled(true, ignoreListeners);
                // Every other button is switched off with its listeners ignored.
                var toTurnOff = new List<ALRAREL_ToolButton>(_iconToggles).Except(new List<ALRAREL_ToolButton>{ _iconToggles[index]});
                foreach (ALRAREL_ToolButton toggle in toTurnOff)
                    toggle.SetToggled(false, true);
            }
        }

        public void SetSelected(string option, bool ignoreListeners = false)
        {
            Ensure.ArgumentNotNull(option, "option");
            try
            {
                // Matching lowercases both sides with the current culture; when nothing matches,
                // First throws and the catch below logs an error instead of changing the
                // selection.
                var icon =  _iconList.First(x => x._text.ToLower() == option.ToLower());
                int index = _iconList.IndexOf(icon);
                SetSelected(index, ignoreListeners);
            }
            catch (Exception ex)
            {
                Debug.LogError("Could not find option '" + option + "' in GridSelect icon list of '" + gameObject.name + "',\n" + ex);
            }
        }

        public void AddListenerOnChanged(UnityAction<int, string> action)
        {
            _onChangedEvent.AddListener(action);
        }

        public void AddListenerOnClicked(UnityAction<int, string> action)
        {
            _onClickedEvent.AddListener(action);
        }

        public void RemoveAllListeners()
        {
            _onChangedEvent.RemoveAllListeners();
            _onClickedEvent.RemoveAllListeners();
            _onItemPointerEnterEvent.RemoveAllListeners();
            _onItemPointerExitEvent.RemoveAllListeners();

            foreach (ALRAREL_ToolButton toggle in _iconToggles)
            {
                toggle.RemoveAllListeners();
            }
        }

        public int GetCurrentIndex()
        {
            return _selected;
        }

        public string GetCurrentString()
        {
            // Returns an empty string for -1 or an index past the end, e.g. 4 with four entries.
            return _iconList.Count > _selected &&  _selected != -1 ? _iconList[_selected]._text : "";
        }

        public void Deselect()
        {
            // The index is cleared even when SetupUI has not run and the group is missing.
            _selected = -1;
            if (_toggleGroup == null) return;

            // The group switches all toggles off with notifications, then each button is also set
            // off with its own listeners ignored.
            _toggleGroup.SetAllTogglesOff(true);
            foreach (ALRAREL_ToolButton toggle in _iconToggles)
                toggle.SetToggled(false, true);
        }

        public void AddListenerOnItemPointerEnter(UnityAction<string, Sprite> action)
        {
            _onItemPointerEnterEvent.AddListener(action);
        }

        public void AddListenerOnItemPointerExit(UnityAction<string, Sprite> action)
        {
            _onItemPointerExitEvent.AddListener(action);
        }

        private void OnItemPointerEnter(string text, Sprite sprite)
        {
            _onItemPointerEnterEvent.Invoke(text, sprite);
        }
        private void OnItemPointerExit(string text, Sprite sprite)
        {
            _onItemPointerExitEvent.Invoke(text, sprite);
        }

        public static Color GetBackgroundColor(SchemeType scheme)
        {
            var c = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            // The alpha is replaced by the shared opacity constant while the hue comes from the
            // scheme.
            c.a = Colors.Opacity7;
            return c;
        }
        
        public static ColorBlock GetColors(SchemeType scheme)
        {
            var colors = new ColorBlock();

            // Normal and highlighted use the same base colour per scheme and differ only in alpha;
            // pressed reuses highlighted and selected reuses normal.
            var normal = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            var highlighted = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            normal.a = Colors.Opacity6;
            highlighted.a = Colors.Opacity5;

            colors.normalColor = normal;
            colors.highlightedColor =  highlighted;
            colors.pressedColor = highlighted;
            colors.selectedColor = normal;
            colors.colorMultiplier = 1.0f;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            
            return colors;
        }

        public bool HasOptionWithString(string option, StringComparison comparer = StringComparison.InvariantCultureIgnoreCase)
        {
            Ensure.ArgumentNotNull(option, "option");

            if (_iconList == null)
                return false;

            // Entries with null text are skipped, and the default comparison ignores case with the
            // invariant culture, unlike SetSelected(string), which lowercases with the current
            // culture.
            return _iconList.Any(x => x._text != null && x._text.Equals(option, comparer));
        }
    }
}
