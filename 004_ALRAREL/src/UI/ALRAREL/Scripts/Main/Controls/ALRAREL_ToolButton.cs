/*
 * A Unity UI tool button that shows a label and an icon, can act as a toggle, and can offer a list
 * of tool options picked through a child dropdown. SetupUI finds the child components and wires
 * the Toggle's value changes to OnToggled and dropdown picks to OnToolOptionSelected. InitializeUI
 * then pushes every serialized field through the setters in a fixed order. Each setter stores its
 * value in a field first and touches components only once _uiState has reached SET, so values
 * given earlier are applied later by InitializeUI. SetColors caches scheme colours that
 * UpdateToggleUI and UpdateToolImageColor read, and the active look depends on both _toggled and
 * _canBeToggled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Implementing IPointerClickHandler lets OnPointerClick raise _onClickedEvent alongside the
    /// Toggle's own value change for the same click.
    /// </summary>
    public class ALRAREL_ToolButton : ALRAREL_Element, I_ALRAREL_ToolButton, IPointerClickHandler
    {
        [UnityEngine.SerializeField] private string _text;
        [UnityEngine.SerializeField] private Sprite _sprite;
        [UnityEngine.Tooltip("Enabled by force if a toggleGroup is set")]
        [UnityEngine.SerializeField] private bool _canBeToggled;
        [UnityEngine.SerializeField] private bool _toggled;
        [UnityEngine.SerializeField] private Color _iconColor = Color.white;
        [UnityEngine.SerializeField] private bool _disabled = false;
        [UnityEngine.SerializeField] private SizeMode _sizeMode;
        [UnityEngine.SerializeField] private bool _preserveAspectOfIcon = true;
        /// <summary>
        /// Copied onto _toggleComponent.group by SetToggleGroup; a non-null group also forces
        /// _canBeToggled to true.
        /// </summary>
        [UnityEngine.SerializeField] internal ToggleGroup _toggleGroup;
        [UnityEngine.Header("Options")]
        [UnityEngine.SerializeField] private List<ToolOption> _toolOptions = new List<ToolOption>();
        [UnityEngine.Tooltip("Mode when using tool options.\nSELECT: like a dropdown\nPALETTE: can be toggled and works as dropdown on upper right corner")]
        [UnityEngine.SerializeField] private OptionMode _optionMode = OptionMode.PALETTE;
        [UnityEngine.Header("Events")]
        [UnityEngine.SerializeField] private Events.UnityEventBool _toggleEvent;
        [UnityEngine.SerializeField] private UnityEvent _onClickedEvent;
        [System.Serializable] public class UnityEventToolOption : UnityEvent<ToolOption> { }
        /// <summary>
        /// Raised only from OnToolOptionSelected, i.e. a pick made through the dropdown, not from
        /// SetToolOption.
        /// </summary>
        [SerializeField] private UnityEventToolOption _onSelectionChangedAction;

        //Components
        private ALRAREL_Text _textComponent;
        private ScrollRect _scrollView;
        internal Image _outlineImage;
        private Image _iconImage;
        internal I_ALRAREL_Dropdown _dropdown;

        //Misc
        internal Toggle _toggleComponent;
        /// <summary>
        /// The three cached colours stay at their default struct values until SetColors fills them.
        /// </summary>
        private ColorBlock _activeColor;
        private ColorBlock _inactiveColor;
        private Color _outlineColor;
        /// <summary>
        /// Substituted for _iconColor whenever _iconColor is exactly white, so white means "follow
        /// the scheme".
        /// </summary>
        private Color _defaultSchemeIconColor = Color.white;
        private LayoutGroup _layoutGroup;
        /// <summary>
        /// Last requested option index; GetCurrentIndex only reports it when more than one option
        /// exists.
        /// </summary>
        private int _toolOptionIndex;

        private const int _padding = 4;
        private const int _paddingCondensed = 0;
        /// <summary>
        /// Side length of the arrow hit area in PALETTE mode; in SELECT mode the arrow instead
        /// takes the full button size from _buttonSizes.
        /// </summary>
        private const int _arrowIconClickSize = 20;
        /// <summary>
        /// Square edge length per size mode, used for min and preferred width and height and for
        /// the SELECT-mode arrow hit area.
        /// </summary>
        private Dictionary<SizeMode, int> _buttonSizes = new Dictionary<SizeMode, int>()
        {
            { SizeMode.DEFAULT, 68 },
            { SizeMode.CONDENSED, 40 },
            { SizeMode.SUPERCONDENSED, 32 },
        };

#region Components
        /// <summary>
        /// Expects a fixed hierarchy: the icon Image is the second child, and a Toggle plus a child
        /// ALRAREL_Dropdown exist, because _dropdown and _toggleComponent are used right away
        /// without null checks.
        /// </summary>
        public override void SetupUI()
        {
            var comp = gameObject.GetOrAddComponent<CanvasRenderer>();

            _textComponent = gameObject.GetComponentInChildren<ALRAREL_Text>(true);
            _scrollView = gameObject.GetComponentInChildren<ScrollRect>(true);
            _outlineImage = gameObject.GetComponent<Image>();
            _iconImage = transform.GetChild(1).GetComponent<Image>();

            _dropdown = transform.GetComponentInChildren<ALRAREL_Dropdown>(true);
            // Every dropdown change reports only the element index, which OnToolOptionSelected
            // validates and applies.
            _dropdown.AddListenerOnChange((element) => { OnToolOptionSelected(element._index); });

            _toggleComponent = gameObject.GetComponent<Toggle>();
            // Clearing first keeps repeated SetupUI calls from registering OnToggled more than
            // once.
            _toggleComponent.onValueChanged.RemoveAllListeners();
            _toggleComponent.onValueChanged.AddListener((toggle) => { OnToggled(toggle); });

            _layoutGroup = gameObject.GetComponent<LayoutGroup>();
            // SetCondensed writes padding through _layoutGroup, so one is added when absent; child
            // control is turned off so the children keep their own sizes.
            if (_layoutGroup==null)
            {
                var layoutGroup = gameObject.AddComponent<HorizontalLayoutGroup>();
                layoutGroup.childControlHeight = false;
                layoutGroup.childControlWidth = false;
                _layoutGroup = layoutGroup;
            }
        }

        /// <summary>
        /// Unity calls this when a serialized field is edited in the inspector, so all fields are
        /// reapplied at once.
        /// </summary>
        private void OnValidate()
        {
            InitializeUI();
        }

        /// <summary>
        /// Order matters: SetToolOptions may clear _canBeToggled in SELECT mode, SetToggleGroup
        /// then forces it back on when a group is set, and SetToggled runs last so its
        /// UpdateToggleUI sees the final flags.
        /// </summary>
        public override void InitializeUI()
        {
            SetText(_text);
            SetToolIcon(_sprite);
            SetCondensed(_sizeMode);
            SetCanBeToggled(_canBeToggled);
            SetDisabled(_disabled);
            SetToolIconColor(_iconColor);

            // Passes the stored index back in; SetToolOptions clamps it if the option list has
            // shrunk.
            SetToolOptions(_toolOptions, _toolOptionIndex, false, _optionMode);
            SetToggleGroup(_toggleGroup);
            // ignoreListeners is true so initialising the state never fires _toggleEvent.
            SetToggled(_toggled, true);

            UpdateToolImageColor();

            // The dropdown is only initialised after this button's own components are set up.
            if (_uiState>=UIState.SET) _dropdown.InitializeUI();
             
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        public void SetCanBeToggled(bool canBeToggled)
        {
            _canBeToggled = canBeToggled;

            UpdateToggleUI();
        }

        /// <summary>
        /// The mode is stored even before setup; the early return skips the component work, which
        /// would hit null references. Example: CONDENSED gives padding 0 and a 40x40 min and
        /// preferred size with the text area hidden, while DEFAULT gives padding 4, 68x68 and a
        /// visible text area.
        /// </summary>
        private void SetCondensed(SizeMode sizeMode)
        {
            _sizeMode = sizeMode;
            if (_uiState==UIState.NOT_SET)return;

            // The scroll view holding the text shows only in DEFAULT size, so condensed buttons
            // are icon-only.
            _scrollView.gameObject.SetActive(_sizeMode == SizeMode.DEFAULT);
            if (_sizeMode == SizeMode.CONDENSED || _sizeMode == SizeMode.SUPERCONDENSED)
            {
                _layoutGroup.padding = new RectOffset(_paddingCondensed, _paddingCondensed, _paddingCondensed, _paddingCondensed);
            }
            else
            {
                _layoutGroup.padding = new RectOffset(_padding, _padding, _padding, _padding);
            }

            var layoutElementComponent = GetComponent<LayoutElement>();
            layoutElementComponent.minHeight = _buttonSizes[sizeMode];
            layoutElementComponent.minWidth = _buttonSizes[sizeMode];
            layoutElementComponent.preferredHeight = _buttonSizes[sizeMode];
            layoutElementComponent.preferredWidth = _buttonSizes[sizeMode];

        }
        #endregion Components

        #region Events
        /// <summary>
        /// Only the event listeners are cleared; the internal wiring from SetupUI to the Toggle and
        /// the dropdown stays.
        /// </summary>
        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _toggleEvent.RemoveAllListeners();
            _onClickedEvent.RemoveAllListeners();
            _onSelectionChangedAction.RemoveAllListeners();
        }

        public void AddListener(UnityAction<bool> action)
        {
            _toggleEvent.AddListener(action);
        }

        public void AddListenerToPointerClicked(UnityAction actionClicked)
        {
            _onClickedEvent.AddListener(actionClicked);
        }

        /// <summary>
        /// A click on a disabled button raises nothing, whereas Click() invokes the event
        /// regardless of _disabled.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!_disabled) _onClickedEvent.Invoke();
        }

        public void Click()
        {
            _onClickedEvent.Invoke();
        }

        /// <summary>
        /// Called from the dropdown listener; an index outside 0..Count-1 throws. Text and icon
        /// switch to the chosen option and the aspect setting is reapplied before listeners hear of
        /// the change.
        /// </summary>
        internal void OnToolOptionSelected(int index)
        {
            if (_toolOptions.Count <= index || index<0)
                throw new ArgumentOutOfRangeException($"ALRAREL_ToolButton - OnToolOptionSelected: Invalid index '{index}'");

            _toolOptionIndex = index;
            var selectedToolOption = _toolOptions[index];
            SetText(selectedToolOption._title);
            SetToolIcon(selectedToolOption._sprite);
            SetPreserveAspect(_preserveAspectOfIcon);
            _onSelectionChangedAction.Invoke(selectedToolOption);
        }
        #endregion Events

        #region Setters
        /// <summary>
        /// Sets the text of the button.
        /// Use \n to create a new line.
        /// </summary>
        /// <param name="text"></param>
        public void SetText(string text)
        {
            // Null throws through Ensure; an empty string is accepted.
            Ensure.ArgumentNotNull(text, nameof(text));

            _text = text;
            // Before setup the text is only stored, and InitializeUI applies it later.
            if (_uiState >= UIState.SET)
                _textComponent.SetText(text);
        }

        /// <summary>
        /// Sets the icon.
        /// </summary>
        /// <param name="sprite"></param>
        public void SetToolIcon(Sprite sprite)
        {
            _sprite = sprite;
            if (_uiState >= UIState.SET)
            {
                _iconImage.sprite = sprite;
                UpdateToolImageColor();
            }
        }

        public void SetToolIconColor(Color color)
        {
            _iconColor = color;
            if (_uiState >= UIState.SET) UpdateToolImageColor();
        }
        /// <summary>
        /// Sets the button in a disabled state.
        /// </summary>
        /// <param name="disabled"></param>
        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;
            if (_uiState >= UIState.SET)
            {
                _toggleComponent.interactable = !disabled;
                UpdateToolImageColor();
                _dropdown.SetDisabled(disabled);
            }
        }

        /// <summary>
        /// A white _iconColor is replaced by the scheme colour (black for LIGHT, white otherwise),
        /// so an explicitly white icon shows black on a light scheme. Alpha is then scaled by
        /// Opacity5 when disabled or Opacity1 otherwise, and the font is refreshed because its
        /// colour also follows _disabled.
        /// </summary>
        private void UpdateToolImageColor()
        {
            Color currentIconColor = _iconColor;
            if (currentIconColor == Color.white) currentIconColor = _defaultSchemeIconColor;

            float opacity = _disabled ? Colors.Opacity5 : Colors.Opacity1;
            currentIconColor.a = currentIconColor.a * opacity;
            if (_iconImage!=null)
            {
                _iconImage.color = currentIconColor;
            }
            
            SetFonts();
        }



        /// <summary>
        /// Runs from the Toggle's onValueChanged, for user clicks and for SetToggled without
        /// ignoreListeners; listeners are told before the look is refreshed.
        /// </summary>
        private void OnToggled(bool toggled)
        {
            _toggled = toggled;
            _toggleEvent.Invoke(toggled);

            UpdateToggleUI();
        }

        /// <summary>
        /// Sets the Toggle button toggled state.
        /// </summary>
        /// <param name="toggled"></param>
        public void SetToggled(bool toggled, bool ignoreListeners = false)
        {
            _toggled = toggled;
            if (_uiState >= UIState.SET)
            {
                if (ignoreListeners)
                {
                    _toggleComponent.SetIsOnWithoutNotify(toggled);
                }
                else
                {
                    if (_toggleComponent.isOn != toggled) _toggleComponent.isOn = toggled;

                }
                UpdateToggleUI();
            }
        }

        public bool IsToggled()
        {
            return _toggled;
        }
        #endregion Setters

        #region Colors
        /// <summary>
        /// Caches the scheme colours and reapplies them; until this runs, UpdateToggleUI applies
        /// default-valued colours.
        /// </summary>
        public override void SetColors(SchemeType scheme)
        {
            _activeColor = GetToolButtonColorActive(scheme);
            _inactiveColor = GetToolButtonColorInactive(scheme);
            _outlineColor = GetOutlineColor(scheme);

            _defaultSchemeIconColor = GetSpriteColor(scheme);

            UpdateToggleUI();
            UpdateToolImageColor();
        }



        /// <summary>
        /// The active colour block and the outline only show when the button is both toggled and
        /// allowed to toggle; a toggled button with _canBeToggled false looks inactive.
        /// </summary>
        internal void UpdateToggleUI()
        {
            if (_uiState >= UIState.SET)
            {
                _outlineImage.color = _outlineColor;
                if (_toggled && _canBeToggled)
                    _toggleComponent.colors = _activeColor;
                else
                    _toggleComponent.colors = _inactiveColor;
                _outlineImage.enabled = _toggled && _canBeToggled;
            }
        }
        #endregion Colors

        #region Fonts
        public override void SetFonts()
        {
            if (_uiState >= UIState.SET)
            {
                _textComponent.SetFont(FontType.BODY2, _disabled? FontColor.DISABLED : FontColor.PRIMARY);
            }
        }
        #endregion Fonts

        #region RESOURCES
        public static Color GetOutlineColor(SchemeType scheme)
        {
            var color = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            color.a = Colors.Opacity4;
            return color;
        }

        /// <summary>
        /// Active block: normal and highlighted use Opacity5, pressed uses Opacity7, and selected
        /// equals normal.
        /// </summary>
        public static ColorBlock GetToolButtonColorActive(SchemeType scheme)
        {
            var colors = new ColorBlock();
            var temp = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            temp.a = Colors.Opacity5;
            colors.normalColor = temp;
            var temp1 = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            temp1.a = Colors.Opacity7;
            var temp2 = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            temp2.a = Colors.Opacity5;
            colors.highlightedColor = temp2;
            colors.pressedColor = temp1;
            colors.selectedColor = temp;
            colors.colorMultiplier = 1;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return colors;
        }

        /// <summary>
        /// Inactive block: normal uses Opacity7, highlighted and pressed use Opacity6, and selected
        /// equals normal.
        /// </summary>
        public static ColorBlock GetToolButtonColorInactive(SchemeType scheme)
        {
            var colors = new ColorBlock();
            var temp = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            temp.a = Colors.Opacity7;
            colors.normalColor = temp;
            var temp1 = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            temp1.a = Colors.Opacity6;
            colors.highlightedColor = temp1;
            colors.pressedColor = temp1;
            colors.selectedColor = temp;
            colors.colorMultiplier = 1;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return colors;
        }

        public static Color GetSpriteColor(SchemeType scheme)
        {
            return (scheme == SchemeType.LIGHT) ? Color.black : Color.white;
        }

        #endregion RESOURCES

        #region ToggleGroup
        /// <summary>
        /// Sets this tool button participation on the specified toggle group.
        /// Setting a toggle group forces the button to be toggleable.
        /// </summary>
        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            _toggleGroup = toggleGroup;
            if (_uiState >= UIState.SET)_toggleComponent.group = toggleGroup;
            if (toggleGroup != null) _canBeToggled = true;
        }
        #endregion ToggleGroup

        #region Getters
        public string GetText()
        {
            return _text;
        }

        public Sprite GetSprite()
        {
            return _sprite;
        }

        #endregion Getters

        #region TOOL OPTIONS
        public enum OptionMode
        {
            SELECT,
            PALETTE,
        }

        /// <summary>
        /// A title is required and the sprite is optional; instances are compared by reference in
        /// GetIndexOf, since Equals is not overridden.
        /// </summary>
        [System.Serializable]
        public class ToolOption
        {
            public string _title;
            public Sprite _sprite;

            public ToolOption(string title, Sprite sprite = null)
            {
                Ensure.ArgumentNotNull(title, nameof(title));

                _title = title;
                _sprite = sprite;
            }
        }

        public enum SizeMode
        {
            DEFAULT,
            CONDENSED,
            SUPERCONDENSED,
        }

        /// <summary>
        /// Three cases: one option logs an error and changes nothing; two or more are copied, the
        /// index is clamped (5 with three options becomes 2, -1 becomes 0) and sent to the dropdown
        /// with no index, then SetToolOption picks the entry; zero hides the dropdown and clears
        /// the list.
        /// </summary>
        public void SetToolOptions(List<ToolOption> toolOptions, int selectedIndex = 0, bool ignoreListeners = false, OptionMode mode = OptionMode.PALETTE)
        {
            Ensure.ArgumentNotNull(toolOptions, nameof(toolOptions));

            //Only one tool option on list
            if (toolOptions.Count == 1)
            {
                Debug.LogError($"ALRAREL_ToolButton: In case you need only one tool button option use SetToolIcon() and SetText()");
                return;
            } 
            //Has tool options
            if (toolOptions.Count>1)
            {
                // Copying means later edits to the caller's list do not change the button's
                // options.
                _toolOptions = new List<ToolOption>(toolOptions);
                selectedIndex = Mathf.Clamp(selectedIndex, 0, _toolOptions.Count - 1);

                if (_uiState>=UIState.SET)
                {
                    var options = _toolOptions.Select(x => new System.Tuple<string, Sprite>(x._title, x._sprite)).ToList();
                    _dropdown.SetOptions(options, setIndex:null);
                    _dropdown.GetGameObject().SetActive(true);
                }

                SetToolOption(selectedIndex, ignoreListeners);
                SetOptionMode(mode);
            } else
            {
                if (_uiState>=UIState.SET) _dropdown.GetGameObject().SetActive(false);
                _toolOptions.Clear();
            }
        }

        /// <summary>
        /// SELECT forces _canBeToggled to false; PALETTE keeps its current value, so a button
        /// cleared by SELECT stays untoggleable after switching back. In PALETTE the arrow hit area
        /// is 20x20; in SELECT it covers the whole button, e.g. 40x40 when CONDENSED.
        /// </summary>
        private void SetOptionMode(OptionMode mode)
        {
            _optionMode = mode;

            bool canBeToggled = mode == OptionMode.PALETTE && _canBeToggled;                        
            SetCanBeToggled(canBeToggled);

            if (_uiState >= UIState.SET)
            {
                // The cast assumes the dropdown is an ALRAREL_Dropdown, as SetupUI looks it up by
                // that type.
                var rectTransform = (_dropdown as ALRAREL_Dropdown)._arrowIconButton.GetComponent<RectTransform>();
                var arrowSizeForState = _buttonSizes[_sizeMode];
                var arrowClickSize = (mode == OptionMode.PALETTE) ? _arrowIconClickSize : arrowSizeForState;
                rectTransform.sizeDelta = new Vector2(arrowClickSize, arrowClickSize);
            }
        }

        /// <summary>
        /// The index is stored even before setup, so InitializeUI can apply it later. A dropdown
        /// failure is only logged as a warning and the text and icon still update. This path never
        /// raises _onSelectionChangedAction.
        /// </summary>
        public void SetToolOption(int index, bool ignoreListeners = false)
        {
            _toolOptionIndex = index;
            if (_uiState < UIState.SET) return;

            if (index >= _toolOptions.Count)
                throw new ArgumentOutOfRangeException($"Can't set option index '{index}'. Available options are '{string.Join(",", _toolOptions.Select(x => x._title))}'");

            try
            {
                _dropdown.SetCurrent(index, ignoreListeners);
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Could not set internal dropdown index{index}: {e.Message}");
            }

            var selectedToolOption = _toolOptions[index];
            SetText(selectedToolOption._title);
            SetToolIcon(selectedToolOption._sprite);

        }

        /// <summary>
        /// Override this method to replace what method is called when you use ShowToolTip() from <see cref="ALRAREL_Element"/>
        /// </summary>
        /// <param name="text"></param>
        /// <param name="title"></param>
        /// <param name="sprite"></param>
        /// <param name="position"></param>
        public override void SetToolTip(string text, string title = "", Sprite sprite = null, ALRAREL_ToolTip.Position position = ALRAREL_ToolTip.Position.BOTTOM, bool? delay = null)
        {
            // In CONDENSED and SUPERCONDENSED sizes the delay defaults to false unless the caller
            // passes one explicitly.
            if (_sizeMode != SizeMode.DEFAULT && !delay.HasValue) delay = false;
            base.SetToolTip(text, title, sprite, position, delay);
        }

        public bool HasMultipleToolOptions()
        {
            return _toolOptions.Count > 1;
        }

        /// <summary>
        /// The list is copied, but the ToolOption objects in it are shared with the button.
        /// </summary>
        public List<ToolOption> GetToolOptions()
        {
            return new List<ToolOption>(_toolOptions);
        }

        public void AddListenerOnSelectionChanged(UnityAction<ToolOption> action)
        {
            _onSelectionChangedAction.AddListener(action);
        }

        public void SetPreserveAspect(bool preserve)
        {
            _preserveAspectOfIcon = preserve;
            if (_uiState >= UIState.SET) _iconImage.preserveAspect = preserve;
        }

        public int GetIndexOf(ToolOption option)
        {
            // Returns -1 whenever fewer than two options exist, even if the option is in the list.
            if (!HasMultipleToolOptions())return -1;
            return _toolOptions.IndexOf(option);
        }

        public bool IsDisabled()
        {
            return _disabled;
        }
        public int GetCurrentIndex()
        {       
            if (!HasMultipleToolOptions()) return -1;
            return _toolOptionIndex;
        }
        #endregion TOOL OPTIONS
    }
}
