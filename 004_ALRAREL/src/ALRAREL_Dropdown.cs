/*
 * Wraps a TMP_Dropdown found among its children into a themed element with a title, a label for
 * the current item, optional option icons, a bottom line and condensed, readonly and disabled
 * modes. SetupUI must run first: it caches child components by their position in the hierarchy and
 * wires the arrow button, the inner dropdown's value change, click and scroll. InitializeUI, also
 * run from OnValidate, then pushes the serialized fields through the public setters. Options live
 * both in _optionList (text plus sprite) and in the inner dropdown; SetOptions fills both, while
 * SetCurrent, OnChanged and UpdateCurrentLabel keep _currentIndex, the inner value and the label
 * in step. Change events are raised only from OnChanged, and hover events for list items are
 * attached each time the list is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// ALRAREL Element bases on a Unity Dropdown.
    /// </summary>
    public class ALRAREL_Dropdown : ALRAREL_Element, I_ALRAREL_Dropdown, IScrollHandler
    {
        /// <summary>
        /// One option as edited in the inspector; InitializeOptions and OnInspectorUpdate turn
        /// these into text and sprite tuples.
        /// </summary>
        [Serializable]
        public class DropdownInspectorData
        {
            public string _text;

            public Sprite _sprite;
        }

        /// <summary>
        /// Payload passed to the change and item hover events; _index is the option's position in
        /// _optionList.
        /// </summary>
        public class DropdownElement
        {
            public int _index;

            public string _text;

            public Sprite _sprite;
        }

        [Serializable]
        public class UnityEventDropdownElement : UnityEvent<DropdownElement>
        {
        }

        [SerializeField]
        private string _title;

        /// <summary>
        /// Selected index. It may be larger than the option count, in which case UpdateCurrentLabel
        /// shows an empty label and the title.
        /// </summary>
        [SerializeField]
        private int _currentIndex;

        [SerializeField]
        private List<DropdownInspectorData> _options;

        [SerializeField]
        private bool _condensed;

        [SerializeField]
        private bool _disabled;

        [SerializeField]
        private bool _readonly;

        [SerializeField]
        private int _minWidth;

        /// <summary>
        /// Option text that InitializeOptions looks for when _currentIndex is past the end of the
        /// options; the search is case-sensitive and falls back to index 0 when there is no match.
        /// </summary>
        [SerializeField]
        private string _defaultValue = "";

        [SerializeField]
        public UnityEventDropdownElement _changeEvent;

        [SerializeField]
        public Events.UnityEventInt _changeIntEvent;

        [SerializeField]
        public UnityEventDropdownElement _onPointerEnterItemEvent;

        [SerializeField]
        public UnityEventDropdownElement _onPointerExitItemEvent;

        /// <summary>
        /// Options with their sprites, used for event payloads and text lookups. A non-empty list
        /// takes precedence over the inspector _options in InitializeOptions, so options set at
        /// runtime survive a later InitializeUI.
        /// </summary>
        internal List<Tuple<string, Sprite>> _optionList = new List<Tuple<string, Sprite>>();

        private I_ALRAREL_Text _titleText;

        /// <summary>
        /// All ALRAREL_Text children except the first one; the first of these is also the
        /// current-item label.
        /// </summary>
        private List<ALRAREL_Text> _itemTexts;

        private Toggle _templateToggle;

        internal ALRAREL_Text _currentItemText;

        internal TMP_Dropdown _innerDropdown;

        private Image _inputBackground;

        internal Button _arrowIconButton;

        private GameObject _dropdownList;

        private Image _dropdownListBackground;

        private LayoutElement _layoutElement;

        private Image _currentIconImage;

        private LayoutElement _textsLayoutElement;

        private Image _bottomLineImage;

        private Color _inputBackgroundColorDefault;

        private Color _inputBackgroundColorReadonly;

        private const float _condensedHeight = 32f;

        private const float _defaultHeight = 40f;

        private const float _maxElementNumberInHeight = 5.5f;

        private Color _bottomLineColorIdle;

        private Color _bottomLineColorActive;

        /// <summary>
        /// Cap on the list template height, applied only when there are more than six options.
        /// </summary>
        private float _maxDropdownViewportHeight = 220f;

        public override void SetupUI()
        {
            // Lookups depend on hierarchy order: GetComponentInChildren returns the first match
            // depth-first, so the title must be the first ALRAREL_Text and the current label the
            // second. With fewer than two such texts, First throws.
            _titleText = base.gameObject.GetComponentInChildren<ALRAREL_Text>(true);
            _itemTexts = base.gameObject.GetComponentsInChildren<ALRAREL_Text>(true).Skip(1).ToList();
            _templateToggle = base.gameObject.GetComponentInChildren<Toggle>(true);
            _currentItemText = _itemTexts.First();
            _innerDropdown = base.gameObject.GetComponentInChildren<TMP_Dropdown>(true);
            _inputBackground = _innerDropdown.GetComponent<Image>();
            _arrowIconButton = base.gameObject.GetComponentInChildren<Button>(true);
            _dropdownList = base.gameObject.GetComponentInChildren<ScrollRect>(true).gameObject;
            _dropdownListBackground = _dropdownList.GetComponent<Image>();
            _layoutElement = base.gameObject.GetComponent<LayoutElement>();
            // The icon is the first Image under the inner dropdown's first child, and the bottom
            // line two lines down is this object's last child.
            _currentIconImage = _innerDropdown.transform.GetChild(0).GetComponentInChildren<Image>(true);
            _textsLayoutElement = _titleText.GetTransform().parent.GetComponent<LayoutElement>();
            _bottomLineImage = base.transform.GetChild(base.transform.childCount - 1).GetComponent<Image>();
            Ensure.ArgumentNotNull(_titleText, "_titleText");
            Ensure.ArgumentNotNull(_itemTexts, "_itemTexts");
            Ensure.ArgumentNotNull(_innerDropdown, "_innerDropdown");
            Ensure.ArgumentNotNull(_inputBackground, "_inputBackground");
            Ensure.ArgumentNotNull(_arrowIconButton, "_arrowIconButton");
            Ensure.ArgumentNotNull(_dropdownList, "_dropdownList");
            Ensure.ArgumentNotNull(_currentIconImage, "_currentIconImage");
            _titleText.SetAlignment(TextAlignmentOptions.MidlineLeft);
            _itemTexts.ForEach(delegate(ALRAREL_Text x)
            {
                x.SetAlignment(TextAlignmentOptions.MidlineLeft);
            });
            _arrowIconButton.onClick.AddListener(delegate
            {
                ToggleDropdownExpand();
            });
            // RemoveAllListeners drops only listeners added from code, so running SetupUI again
            // does not register OnChanged twice.
            _innerDropdown.onValueChanged.RemoveAllListeners();
            _innerDropdown.onValueChanged.AddListener(delegate(int pos)
            {
                OnChanged(pos);
            });
            // A click on the inner dropdown opens its list, and the click entry then decorates the
            // new list items; the scroll entry routes wheel input over the inner dropdown to
            // OnScroll.
            EventTrigger orAddComponent = _innerDropdown.gameObject.GetOrAddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerClick
            };
            entry.callback.AddListener(delegate(BaseEventData data)
            {
                OnInnerDropdownClick(data);
            });
            orAddComponent.triggers.Add(entry);
            entry = new EventTrigger.Entry
            {
                eventID = EventTriggerType.Scroll
            };
            entry.callback.AddListener(delegate(BaseEventData data)
            {
                OnScroll((PointerEventData)data);
            });
            orAddComponent.triggers.Add(entry);
        }

        /// <summary>
        /// Unity calls this in the editor when a serialized value changes, so all inspector fields
        /// are reapplied at once.
        /// </summary>
        public void OnValidate()
        {
            InitializeUI();
        }

        /// <summary>
        /// Options are set first because SetCondensed, which comes after, calls UpdateCurrentLabel,
        /// and that reads the option list. The forced rebuild makes the new heights and widths take
        /// effect in the same frame.
        /// </summary>
        public override void InitializeUI()
        {
            InitializeOptions();
            SetTitle(_title);
            SetDisabled(_disabled);
            SetCondensed(_condensed);
            SetReadonly(_readonly);
            SetMinimumWidth(_minWidth);
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        private void InitializeOptions()
        {
            // Passing _currentIndex here does not raise events: SetOptions has already synced the
            // inner value silently, so SetCurrent finds it equal, and an out-of-range index
            // reaches OnChanged with an unchanged index, which suppresses listeners.
            if (_optionList.Any())
            {
                SetOptions(_optionList, _currentIndex);
            }
            else if (_options.Any())
            {
                List<Tuple<string, Sprite>> options = (from x in _options
                                                       select new Tuple<string, Sprite>(x._text, x._sprite)).ToList();
                SetOptions(options);
            }
            else
            {
                SetOptions(new List<Tuple<string, Sprite>>());
            }
            // An index that is still in range is kept. Otherwise the option matching _defaultValue
            // is used. Example: options A, B, C with _currentIndex 5 and _defaultValue "B" selects
            // 1; with "Z", IndexOf gives -1 and 0 is selected.
            if (_currentIndex < _optionList.Count)
            {
                SetCurrent(_currentIndex, ignoreListeners: true);
            }
            else if (_optionList.Any())
            {
                int num = (from x in _optionList
                           select x.Item1).ToList().IndexOf(_defaultValue);
                if (num == -1)
                {
                    num = 0;
                }
                SetCurrent(num, ignoreListeners: true);
            }
            else
            {
                UpdateCurrentLabel();
            }
        }

        /// <summary>
        /// Opening through the arrow button does not raise the inner dropdown's click trigger, so
        /// the items are decorated by hand. Show runs first because it creates the item toggles
        /// that OnInnerDropdownClick looks for.
        /// </summary>
        private void ToggleDropdownExpand()
        {
            if (_innerDropdown.IsExpanded)
            {
                _innerDropdown.Hide();
                return;
            }
            _innerDropdown.Show();
            OnInnerDropdownClick(null);
        }

        /// <summary>
        /// The width only grows, never shrinks. Example: current width 120 and minWidth 200 gives
        /// 200, while width 300 stays 300. Without a LayoutElement only the value is stored, for a
        /// later InitializeUI.
        /// </summary>
        public void SetMinimumWidth(int minWidth)
        {
            _minWidth = minWidth;
            if (_layoutElement != null)
            {
                _layoutElement.minWidth = minWidth;
                RectTransform component = GetComponent<RectTransform>();
                float width = Mathf.Max(component.rect.width, minWidth);
                component.SetWidth(width);
            }
        }

        private void OnInnerDropdownClick(BaseEventData data)
        {
            // Passing false skips inactive objects, so only the toggles of the open list are
            // collected.
            List<Toggle> toggleItems = _innerDropdown.GetComponentsInChildren<Toggle>(false).ToList();
            SetHoverTriggerOnOptions(toggleItems);
            FixTargetGraphicColor(toggleItems);
            _bottomLineImage.color = _bottomLineColorIdle;
        }

        /// <summary>
        /// The items are hidden and made non-interactive until the deferred callback restores them
        /// one frame later. The coroutine runs on this component, so it stops if this object is
        /// deactivated before then.
        /// </summary>
        private void FixTargetGraphicColor(List<Toggle> items)
        {
            items.ForEach(delegate(Toggle x)
            {
                x.targetGraphic.enabled = false;
            });
            items.ForEach(delegate(Toggle x)
            {
                x.interactable = false;
            });
            StartCoroutine(DoNextFrame(delegate
            {
                GetDropdownListBackgroundColor(ALRAREL._instance._scheme);
                items.ForEach(delegate(Toggle x)
                {
                    x.interactable = true;
                });
                items.ForEach(delegate(Toggle x)
                {
                    x.targetGraphic.enabled = true;
                });
            }));
        }

        /// <summary>
        /// Each item gets a hover component whose Start is called directly before the enter and
        /// exit listeners are attached, instead of waiting for Unity to call it.
        /// </summary>
        private void SetHoverTriggerOnOptions(List<Toggle> toggleItems)
        {
            foreach (Toggle toggleItem in toggleItems)
            {
                ALRAREL_HoverComponent orAddComponent = toggleItem.gameObject.GetOrAddComponent<ALRAREL_HoverComponent>();
                orAddComponent.Start();
                orAddComponent._onPointerEnter.AddListener(delegate (PointerEventData pData)
                {
                    OnPointerEnterOnItem(pData);
                });
                orAddComponent._onPointerExit.AddListener(delegate (PointerEventData pData)
                {
                    OnPointerExitOnItem(pData);
                });
            }
        }

        /// <summary>
        /// The pointer data is first forwarded to the inner dropdown so that its own hover handling
        /// still runs. Resolving the item can fail when there is no Toggle above the hovered object
        /// or the index is outside _optionList; both cases are logged as warnings instead of
        /// thrown.
        /// </summary>
        private void OnPointerEnterOnItem(PointerEventData data)
        {
            _innerDropdown.OnPointerEnter(data);
            try
            {
                int indexOfEventDataTransform = GetIndexOfEventDataTransform(data.pointerEnter.transform);
                DropdownElement value = new DropdownElement
                {
                    _index = indexOfEventDataTransform,
                    _text = _optionList[indexOfEventDataTransform].Item1,
                    _sprite = _optionList[indexOfEventDataTransform].Item2
                };
                _onPointerEnterItemEvent.Invoke(value);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Could not add listener on dropdown item enter!" + ex);
            }
        }

        private void OnPointerExitOnItem(PointerEventData data)
        {
            _innerDropdown.OnPointerExit(data);
            try
            {
                // The index comes from pointerEnter here as well, the object the pointer last
                // entered.
                int indexOfEventDataTransform = GetIndexOfEventDataTransform(data.pointerEnter.transform);
                DropdownElement value = new DropdownElement
                {
                    _index = indexOfEventDataTransform,
                    _text = _optionList[indexOfEventDataTransform].Item1,
                    _sprite = _optionList[indexOfEventDataTransform].Item2
                };
                _onPointerExitItemEvent.Invoke(value);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Could not add listener on dropdown item exit!" + ex);
            }
        }

        /// <summary>
        /// Turns a hovered object into an option index, using the sibling position of its Toggle
        /// ancestor and subtracting one when the first child of that parent is inactive. Example:
        /// children [inactive template item, A, B, C] with the pointer on B's label give sibling
        /// index 2, and the inactive first child makes it 1, which is B's option index.
        /// </summary>
        private static int GetIndexOfEventDataTransform(Transform dataTransform)
        {
            Toggle componentInParent = dataTransform.GetComponentInParent<Toggle>();
            if (componentInParent == null)
            {
                throw new Exception("No toggle found upwards. Dropdown item could not be evaluated");
            }
            Transform transform = componentInParent.transform;
            int num = transform.GetSiblingIndex();
            Transform child = transform.parent.GetChild(0);
            if (!ReferenceEquals(componentInParent, child) && !child.gameObject.activeSelf)
            {
                num--;
            }
            return num;
        }

        /// <summary>
        /// The readonly color is the default color with alpha 0 (set in SetColors), so in readonly
        /// mode the input background is invisible.
        /// </summary>
        private void UpdateBackgroundColor(bool readOnly)
        {
            _inputBackground.color = (readOnly ? _inputBackgroundColorReadonly : _inputBackgroundColorDefault);
        }

        /// <summary>
        /// The title is PRIMARY while a current item is shown and SECONDARY when the label is
        /// empty, and disabled overrides both. The item texts, which include the current label, are
        /// SECONDARY or DISABLED.
        /// </summary>
        public override void SetFonts()
        {
            FontColor fontColor = _currentItemText.IsActive() ? FontColor.PRIMARY : FontColor.SECONDARY;
            fontColor = (_disabled ? FontColor.DISABLED : fontColor);
            if (_titleText != null)
            {
                _titleText.SetFont(FontType.BODY1, fontColor);
            }
            fontColor = (_disabled ? FontColor.DISABLED : FontColor.SECONDARY);
            _itemTexts.ForEach(delegate(ALRAREL_Text x)
            {
                x.SetFont(FontType.BODY1, fontColor);
            });
        }

        /// <summary>
        /// Every color comes from the scheme. The item toggles the inner dropdown creates are
        /// cloned from the template, so styling _templateToggle here sets the colors of later list
        /// items. The bottom line stores an idle color (Opacity4) and an active color (Opacity2),
        /// and starts idle.
        /// </summary>
        public override void SetColors(SchemeType scheme)
        {
            ColorBlock dropdownColors = GetDropdownColors(scheme);
            _innerDropdown.colors = dropdownColors;
            _inputBackgroundColorDefault = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
            _inputBackgroundColorReadonly = _inputBackgroundColorDefault;
            _inputBackgroundColorReadonly.a = 0f;
            UpdateBackgroundColor(_readonly);
            _templateToggle.targetGraphic.color = GetDropdownListBackgroundColor(scheme);
            ColorBlock dropdownListItemColor = GetDropdownListItemColor(scheme);
            _templateToggle.colors = dropdownListItemColor;
            _dropdownListBackground.color = ((scheme == SchemeType.LIGHT) ? Colors.Base4_Light : Colors.Base4_Dark);
            _bottomLineColorIdle = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
            _bottomLineColorIdle.a = Colors.Opacity4;
            _bottomLineColorActive = _bottomLineColorIdle;
            _bottomLineColorActive.a = Colors.Opacity2;
            _bottomLineImage.color = _bottomLineColorIdle;
            _currentIconImage.color = ((scheme == SchemeType.LIGHT) ? Color.black : Color.white);
            ColorBlock iconColors = GetIconColors(scheme);
            _arrowIconButton.colors = iconColors;
            if (_titleText != null)
            {
                _titleText.SetColors(scheme);
            }
            _itemTexts.ForEach(delegate(ALRAREL_Text x)
            {
                x.SetColors(scheme);
            });
        }

        /// <summary>
        /// Before SetupUI, UpdateDropdown does nothing, so only the flag is stored.
        /// </summary>
        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;
            UpdateDropdown();
        }

        /// <summary>
        /// Both 32 and 40 go to the inner dropdown's height, the LayoutElement minimum height and
        /// the text column's preferred height. The relabel step matters because condensed mode
        /// hides the title whenever an item is shown.
        /// </summary>
        public void SetCondensed(bool condensed)
        {
            _condensed = condensed;
            if (_innerDropdown == null)
            {
                return;
            }
            float num = _condensed ? 32f : 40f;
            _innerDropdown.GetComponent<RectTransform>().SetHeight(num);
            _layoutElement.minHeight = num;
            _textsLayoutElement.preferredHeight = num;
            UpdateCurrentLabel();
        }

        /// <summary>
        /// With the arrow hidden, the right padding shrinks from 32 to 8 so the text can use that
        /// space; the background becomes transparent through UpdateBackgroundColor.
        /// </summary>
        public void SetReadonly(bool readOnly)
        {
            _readonly = readOnly;
            if (!(_innerDropdown == null))
            {
                UpdateDropdown();
                UpdateBackgroundColor(_readonly);
                _innerDropdown.GetComponentInChildren<HorizontalLayoutGroup>().padding.right = (readOnly ? 8 : 32);
                _arrowIconButton.gameObject.SetActive(!readOnly);
            }
        }

        /// <summary>
        /// The dropdown and the arrow accept input only when it is neither disabled nor readonly.
        /// Fonts are refreshed because SetFonts depends on _disabled.
        /// </summary>
        private void UpdateDropdown()
        {
            if (_innerDropdown != null)
            {
                _innerDropdown.interactable = (!_disabled && !_readonly);
                _arrowIconButton.interactable = (!_disabled && !_readonly);
                if (_titleText != null)
                {
                    SetFonts();
                }
            }
        }

        public bool IsDisabled()
        {
            return _disabled;
        }

        /// <summary>
        /// Wraps each string with a null sprite, so no icon column is shown.
        /// </summary>
        public void SetOptions(List<string> options, int? setIndex = null, bool ignoreListeners = false)
        {
            Ensure.ArgumentNotNull(options, "options");
            List<Tuple<string, Sprite>> options2 = (from x in options
                                                    select new Tuple<string, Sprite>(x, null)).ToList();
            SetOptions(options2, setIndex, ignoreListeners);
        }

        /// <summary>
        /// The list is hidden before it is rebuilt. The previous _currentIndex is applied again
        /// without notification whenever it is still in range for the new options.
        /// </summary>
        public void SetOptions(List<Tuple<string, Sprite>> options, int? setIndex = null, bool ignoreListeners = false)
        {
            Ensure.ArgumentNotNull(options, "options");
            if (_innerDropdown != null)
            {
                _innerDropdown.ClearOptions();
                _innerDropdown.Hide();
                List<TMP_Dropdown.OptionData> options2 = (from x in options
                                                          select new TMP_Dropdown.OptionData(x.Item1, x.Item2)).ToList();
                _innerDropdown.AddOptions(options2);
                if (options.Count > _currentIndex)
                {
                    _innerDropdown.SetValueWithoutNotify(_currentIndex);
                }
                // The icon column appears only when at least one option has a sprite. The text
                // column's preferred width is then 10000 so it takes the remaining space; -1 means
                // it has no preferred width.
                bool flag = options.Any((Tuple<string, Sprite> x) => x.Item2 != null);
                _innerDropdown.itemImage.gameObject.SetActive(flag);
                _textsLayoutElement.preferredWidth = (float)(flag ? 10000 : -1);
                // Each row is 40 units, and the cap applies only above six options. Example: 3
                // options give 120; 6 give 240; 10 give 400, capped to 220.
                float num = (float)options.Count * 40f;
                if (options.Count > 6)
                {
                    num = Mathf.Min(_maxDropdownViewportHeight, num);
                }
                RectTransform template = _innerDropdown.template;
                template.SetHeight(num);
                _innerDropdown.template = template;
            }
            // The list is copied, so later changes to the caller's list do not affect it. It is
            // stored even before SetupUI, so InitializeOptions can apply it later.
            _optionList = new List<Tuple<string, Sprite>>(options);
            if (setIndex.HasValue)
            {
                SetCurrent(setIndex.Value, ignoreListeners);
            }
            else if (_innerDropdown != null)
            {
                UpdateCurrentLabel();
            }
        }

        /// <summary>
        /// _currentIndex is not reset, and the label becomes empty through UpdateCurrentLabel.
        /// </summary>
        public void ClearOptions()
        {
            SetOptions(new List<Tuple<string, Sprite>>());
        }

        /// <summary>
        /// The title is kept in _title so that InitializeUI can reapply it.
        /// </summary>
        public void SetTitle(string title)
        {
            Ensure.ArgumentNotNull(title, "title");
            _title = title;
            if (_titleText != null)
            {
                _titleText.SetText(title);
            }
        }

        /// <summary>
        /// Reads the inner dropdown's options rather than _optionList, so it needs SetupUI to have
        /// run.
        /// </summary>
        public List<string> GetOptions()
        {
            return (from x in _innerDropdown.options
                    select x.text).ToList();
        }

        /// <summary>
        /// This public overload always notifies listeners when the selection actually changes.
        /// </summary>
        public void SetCurrent(int index)
        {
            SetCurrent(index, ignoreListeners: false);
        }

        public void SetCurrent(int index, bool ignoreListeners = false)
        {
            // Records whether the index is unchanged before _currentIndex is overwritten; an
            // unchanged index later suppresses events on the out-of-range path.
            bool flag = _currentIndex == index;
            _currentIndex = index;
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("ALRAREL_Dropdown - SetCurrent: Index can't be < 0");
            }
            if (_innerDropdown != null)
            {
                // Within range, setting value makes the inner dropdown raise onValueChanged, which
                // calls OnChanged and the events. The equality check means reselecting the current
                // index fires nothing, and ignoreListeners uses SetValueWithoutNotify.
                if (index < _innerDropdown.options.Count)
                {
                    if (ignoreListeners)
                    {
                        _innerDropdown.SetValueWithoutNotify(index);
                    }
                    else if (_innerDropdown.value != index)
                    {
                        _innerDropdown.value = index;
                    }
                }
                else
                {
                    // The index is past the inner dropdown's options. With no options at all this
                    // throws; otherwise OnChanged runs directly, and it raises events only when
                    // the index is inside _optionList. Example: 3 options and index 5 give an
                    // empty label and no events.
                    if (!_optionList.Any())
                    {
                        throw new ArgumentOutOfRangeException($"ALRAREL_Dropdown - SetCurrent: Index '{index}' out of range[0,{_optionList.Count}]!");
                    }
                    OnChanged(index, flag || ignoreListeners);
                }
                UpdateCurrentLabel();
            }
        }

        /// <summary>
        /// The label is shown only when _currentIndex is a valid index into the inner options. A
        /// null text keeps the previous label text, and the icon is shown only when the option has
        /// a sprite. In condensed mode a non-empty item hides the title; in every other case the
        /// title stays visible.
        /// </summary>
        private void UpdateCurrentLabel()
        {
            if (_innerDropdown != null && _currentIndex < _innerDropdown.options.Count)
            {
                TMP_Dropdown.OptionData optionData = _innerDropdown.options[_currentIndex];
                if (optionData.text != null)
                {
                    _currentItemText.SetText(optionData.text);
                }
                _currentIconImage.gameObject.SetActive(optionData.image != null);
                _currentIconImage.sprite = optionData.image;
                _currentItemText.SetActive(active: true);
                bool flag = _condensed && optionData.text != "";
                if (_titleText != null)
                {
                    _titleText.SetActive(!flag);
                }
            }
            else
            {
                if (_titleText != null)
                {
                    _titleText.SetActive(active: true);
                }
                SetToEmpty();
            }
        }

        /// <summary>
        /// Same as the int overload, but the option is looked up by its text.
        /// </summary>
        public void SetCurrent(string option)
        {
            SetCurrent(option, ignoreListeners: false);
        }

        /// <summary>
        /// The text match ignores case. An unknown text leaves the selection unchanged. With no
        /// options the search is skipped and the current index is applied again, which throws once
        /// the inner dropdown exists because there is nothing to select.
        /// </summary>
        public void SetCurrent(string option, bool ignoreListeners = false)
        {
            Ensure.ArgumentNotNull(option, "option");
            int num = _currentIndex;
            if (_optionList.Any())
            {
                num = _optionList.FindIndex((Tuple<string, Sprite> x) => x.Item1.Equals(option.ToLower(), StringComparison.InvariantCultureIgnoreCase));
            }
            if (num != -1)
            {
                SetCurrent(num, ignoreListeners);
            }
        }

        /// <summary>
        /// Returns the inner dropdown's value, which can differ from _currentIndex when that index
        /// is out of range.
        /// </summary>
        public int GetValue()
        {
            return _innerDropdown.value;
        }

        /// <summary>
        /// Returns the visible label text, which is "" before SetupUI and after SetToEmpty.
        /// </summary>
        public string GetStringValue()
        {
            if (_currentItemText == null)
            {
                return "";
            }
            return _currentItemText.GetText();
        }

        /// <summary>
        /// Only the label is cleared; _currentIndex and the inner value are left as they are.
        /// </summary>
        public void SetToEmpty()
        {
            if (_currentItemText != null)
            {
                _currentItemText.SetText("");
                _currentItemText.SetActive(active: false);
            }
        }

        /// <summary>
        /// Reached from the inner dropdown's onValueChanged and from the out-of-range path of
        /// SetCurrent. The index and label are updated before any listener runs, so handlers read
        /// the new state.
        /// </summary>
        private void OnChanged(int index, bool ignoreListeners = false)
        {
            _currentIndex = index;
            UpdateCurrentLabel();
            if (_changeEvent != null && _optionList.Any() && _optionList.Count > index)
            {
                DropdownElement value = new DropdownElement
                {
                    _index = index,
                    _text = _optionList[index].Item1,
                    _sprite = _optionList[index].Item2
                };
                // Returning here also skips the bottom-line reset below.
                if (ignoreListeners)
                {
                    return;
                }
                // The element event is invoked before the int event.
                _changeEvent.Invoke(value);
                if (_changeIntEvent != null)
                {
                    _changeIntEvent.Invoke(index);
                }
            }
            if (_bottomLineImage != null)
            {
                _bottomLineImage.color = _bottomLineColorIdle;
            }
        }

        public void AddListenerOnChange(UnityAction<DropdownElement> action)
        {
            Ensure.ArgumentNotNull(action, "action");
            _changeEvent.AddListener(action);
        }

        public void RemoveListenerOnChange(UnityAction<DropdownElement> action)
        {
            Ensure.ArgumentNotNull(action, "action");
            _changeEvent.RemoveListener(action);
        }

        /// <summary>
        /// Only _changeEvent is cleared besides the base listeners; the int, enter and exit item
        /// events keep theirs.
        /// </summary>
        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _changeEvent.RemoveAllListeners();
        }

        public void AddListenerOnPointerEnterItem(UnityAction<DropdownElement> action)
        {
            Ensure.ArgumentNotNull(action, "action");
            _onPointerEnterItemEvent.AddListener(action);
        }

        public void RemoveAllListenersOnPointerEnterItem()
        {
            _onPointerEnterItemEvent.RemoveAllListeners();
        }

        public void AddListenerOnPointerExitItem(UnityAction<DropdownElement> action)
        {
            Ensure.ArgumentNotNull(action, "action");
            _onPointerExitItemEvent.AddListener(action);
        }

        public void RemoveAllListenersOnPointerExitItem()
        {
            _onPointerExitItemEvent.RemoveAllListeners();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
        }

        /// <summary>
        /// Rebuilds the options from the inspector list on every call, replacing any options set at
        /// runtime. No index is passed, so only the label is refreshed.
        /// </summary>
        public override void OnInspectorUpdate()
        {
            List<Tuple<string, Sprite>> options = (from x in _options
                                                   select new Tuple<string, Sprite>(x._text, x._sprite)).ToList();
            SetOptions(options);
            base.OnInspectorUpdate();
        }

        /// <summary>
        /// Input colors: Opacity7 normally and Opacity6 on hover, with the other states equal to
        /// normal.
        /// </summary>
        private ColorBlock GetDropdownColors(SchemeType scheme)
        {
            ColorBlock result = default(ColorBlock);
            Color color = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            color.a = Colors.Opacity7;
            result.normalColor = color;
            Color color2 = color;
            color2.a = Colors.Opacity6;
            result.highlightedColor = color2;
            result.pressedColor = color;
            result.selectedColor = color;
            result.disabledColor = color;
            result.colorMultiplier = 1f;
            result.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return result;
        }

        /// <summary>
        /// Arrow colors: Opacity3 normally, Opacity2 on hover and Opacity5 when disabled.
        /// </summary>
        private ColorBlock GetIconColors(SchemeType scheme)
        {
            ColorBlock result = default(ColorBlock);
            Color color = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            color.a = Colors.Opacity3;
            result.normalColor = color;
            Color color2 = color;
            color2.a = Colors.Opacity2;
            result.highlightedColor = color2;
            result.pressedColor = color;
            result.selectedColor = color;
            Color color3 = color;
            color3.a = Colors.Opacity5;
            result.disabledColor = color3;
            result.colorMultiplier = 1f;
            result.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return result;
        }

        /// <summary>
        /// Black on the light scheme and white on the dark one, both at Opacity1.
        /// </summary>
        private Color GetDropdownListBackgroundColor(SchemeType scheme)
        {
            Color result = (scheme == SchemeType.LIGHT) ? Color.black : Colors.White;
            result.a = Colors.Opacity1;
            return result;
        }

        /// <summary>
        /// Items are transparent when idle or disabled, Opacity6 when hovered or pressed and
        /// Opacity7 when selected.
        /// </summary>
        private ColorBlock GetDropdownListItemColor(SchemeType scheme)
        {
            ColorBlock result = default(ColorBlock);
            Color color = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            Color color2 = color;
            color2.a = 0f;
            result.normalColor = color2;
            Color color3 = color;
            color3.a = Colors.Opacity6;
            Color color4 = color;
            color4.a = Colors.Opacity7;
            result.highlightedColor = color3;
            result.pressedColor = color3;
            result.selectedColor = color4;
            result.disabledColor = color2;
            result.colorMultiplier = 1f;
            result.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return result;
        }

        /// <summary>
        /// Searches _optionList, so it works before SetupUI; by default the match ignores case.
        /// </summary>
        public bool ContainsValue(string inputValue, StringComparison comparison = StringComparison.InvariantCultureIgnoreCase)
        {
            Ensure.ArgumentNotNull(inputValue, "inputValue");
            return _optionList.Any((Tuple<string, Sprite> x) => x.Item1.Equals(inputValue, comparison));
        }

        public bool HasOptions()
        {
            return _optionList.Any();
        }

        /// <summary>
        /// Handles scroll input when this object is scrolled over and, through the EventTrigger
        /// entry, when the inner dropdown is. Only scrolling with the list closed changes the
        /// selection.
        /// </summary>
        public void OnScroll(PointerEventData eventData)
        {
            if (!_innerDropdown.IsExpanded && !(eventData.scrollDelta.magnitude == 0f))
            {
                // Scrolling down (negative y) moves to the next option and scrolling up to the
                // previous one. The result is clamped, so 4 options at index 3 stay at 3, and
                // index 5 with 3 options scrolling up becomes 2.
                bool flag = eventData.scrollDelta.y < 0f;
                List<string> options = GetOptions();
                if (options.Count == 0)
                {
                    return;
                }
                int num = flag ? (_currentIndex + 1) : (_currentIndex - 1);
                num = Mathf.Clamp(num, 0, options.Count - 1);
                SetCurrent(num);
            }
        }
    }
}
