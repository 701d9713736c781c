using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace ALRAREL
{
    /// <summary>
    /// # ALRAREL_Switch
    /// Button switch UI element. Like a row of buttons, where 
    /// > only one can be selected at a time.
    /// The original switch button design also uses 
    /// > a background behind the row of buttons to separate it
    /// > from it's surroundings.
    /// </summary>
    public class ALRAREL_Switch : ALRAREL_Element, I_ALRAREL_Switch
    {
        #region VARIABLES
        
        /// <summary>
        /// Option names (labels) available for the user to pick from.
        /// </summary>
        [SerializeField] internal List<string> _switchItemNames = new List<string>();
        /// <summary>
        /// Option icons (sprites) available for the user to pick from.
        /// The list lengths for switch item names and sprites have to be the same.
        /// </summary>
        [SerializeField] private List<Sprite> _switchItemSprites = new List<Sprite>();

        /// <summary>
        /// The selected/current switch button index value; or a setting id.
        /// </summary>
        [SerializeField] private int _current = -1;
        /// <summary>
        /// Button height value (Default = 40px).
        /// </summary>
        private int _buttonHeight = 40; 
        /// <summary>
        /// Button width value (Default = 88px).
        /// </summary>
        [SerializeField] private int _buttonWidth = 88; 
        /// <summary>
        /// Is each switch button individually disabled or not.
        /// </summary>
        [SerializeField] private List<bool> _disabledSwitches = new List<bool>(); // Default to FALSE/ENABLED
        /// <summary>
        /// Button type, which in this case is either TEXTBUTTON or ICONBUTTON.
        /// </summary>
        [SerializeField] private ButtonType _type;
        /// <summary>
        /// GameObject container for all the switch button objects.
        /// </summary>
        private GameObject _buttonsContainer;
        /// <summary>
        /// Element toggle group.
        /// </summary>
        private ToggleGroup _toggleGroup;
        /// <summary>
        /// Sprite for the background image.
        /// </summary>
        [SerializeField] private Sprite _buttonImage;
        /// <summary>
        /// Font asset preset prefab GameObject.
        /// </summary>
        private GameObject _textPrefab;
        /// <summary>
        /// A list of all possible Toggles; which represent each switch button.
        /// </summary>
        internal List<Toggle> _switchToggles = new List<Toggle>();
        /// <summary>
        /// Background image of the whole ui element.
        /// </summary>
        private Image _backgroundImage;
        /// <summary>
        /// Invokes an action when a switch button has been clicked.
        /// </summary>
        [SerializeField] private Events.UnityEventIntString _changedEvent = new Events.UnityEventIntString();

        #endregion // VARIABLES

        #region PROPERTIES
        #endregion // PROPERTIES

        #region METHODS

        /// <summary>
        /// Setup the switch buttons UI.
        /// </summary>
        public override void SetupUI()
        {
            // Setup the toggle group and buttons container
            Transform panel = transform.GetChild(0);
            // SetupUI expects this hierarchy: child 0 is the panel, and the panel's child 0 holds
            // the buttons. The background Image and the ToggleGroup sit on that container, so
            // every button joins one group and only one can be on at a time.
            _buttonsContainer = panel.GetChild(0).gameObject;
            _backgroundImage = _buttonsContainer.GetOrAddComponent<Image>();
            _toggleGroup = _buttonsContainer.GetOrAddComponent<ToggleGroup>();

            // Load the text prefab
            _textPrefab = Resources.Load<GameObject>("TextPrefab");
            // The text prefab must sit in a Resources folder as "TextPrefab". Text buttons
            // instantiate it, so setup stops here without it.
            Ensure.ArgumentNotNull(_textPrefab, "_textPrefab");
            
            // Set up the buttons
            SetOptions(_switchItemNames, _switchItemSprites);
        }

        /// <summary>
        /// Initialize the ALRAREL switch buttons UI values.
        /// </summary>
        public override void InitializeUI()
        {
            // ignoreListeners is true so the first selection fires no changed event. If SetupUI
            // has run with a non-empty name list, AddNewItems has already reset _current to 0.
            SetValue(_current, true);
            // SetDisabled accepts only a list as long as the names list. SetOptions resized
            // _disabledSwitches to that length, so the stored list passes the check.
            SetDisabled(_disabledSwitches);
            UpdateSwitchesUI();

            // Add background image
            _backgroundImage.sprite = _buttonImage;

            // Force a layout rebuild
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Add new switch button items to the Switch UI.
        /// </summary>
        /// <param name="newItems"> Switch item names and sprites Tuple -list. </param>
        private void AddNewItems(List<Tuple<string, Sprite>> newItems)
        {
            var oldItems = new List<GameObject>();

            // Keep track of items added
            foreach (Transform child in _buttonsContainer.transform)
            {
                oldItems.Add(child.gameObject);
            }

            // Add tuple items as switch buttons
            foreach (var item in newItems)
            {
                // Create a button GameObject
                var buttonObject = new GameObject(item.Item1);
                // worldPositionStays is false, so the button keeps its local layout values and
                // does not copy the world position it had before parenting.
                buttonObject.transform.SetParent(_buttonsContainer.transform, false);
                var buttonImage = buttonObject.GetOrAddComponent<Image>();
                buttonImage.sprite = _buttonImage;
                buttonImage.type = Image.Type.Sliced;
                // The GameObject carries the option name. OnSwitchButtonClicked and
                // SetValue(string) find buttons by this name, so with duplicate names both lookups
                // resolve to the first match.
                var toggle = buttonObject.GetOrAddComponent<Toggle>();
                toggle.image = buttonImage;
                // onValueChanged fires for the toggle turning off as well as the one turning on.
                // Each lambda captures its own toggle because the foreach variable is per
                // iteration.
                toggle.onValueChanged.AddListener((toggled) =>
                {
                    OnSwitchButtonClicked(toggle);
                });

                // Add the toggle to our toggle navigation list
                toggle.group = _toggleGroup;
                // Toggles are appended in name order. Index i in _switchToggles therefore matches
                // index i in _switchItemNames and _disabledSwitches.
                _switchToggles.Add(toggle);

                // Add a cursor hint component
                buttonObject.AddComponent<ALRAREL_MouseCursorField>().SetCursorType(ALRAREL_MouseCursor.CursorType.HAND);

                // Add a button content container GameObject
                var contentObject = new GameObject("contentObject");
                contentObject.transform.SetParent(buttonObject.transform, false);
                var contentLayoutGroup = contentObject.AddComponent<HorizontalLayoutGroup>();
                contentLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
                contentLayoutGroup.childControlHeight = true;
                contentLayoutGroup.childControlWidth = true;

                // Instantiate content
                switch (_type)
                {
                    case ButtonType.TEXTBUTTON:
                        var text = Instantiate(_textPrefab, contentObject.transform).GetComponent<ALRAREL_Text>();
                        text.SetAlignment(TextAlignmentOptions.Center);
                        text.SetText(item.Item1);
                        text.SetFont(FontType.BODY1, FontColor.PRIMARY);
                        break;
                    case ButtonType.ICONBUTTON:
                        var icon = contentObject.GetOrAddComponent<Image>();
                        icon.sprite = item.Item2;
                        break;
                }

                // The content object and the button both get the same fixed size, so every option
                // has an equal width and height.
                var contentRect = contentObject.GetComponent<RectTransform>();
                contentRect.SetWidth(_buttonWidth);
                contentRect.SetHeight(_buttonHeight);

                // Add size information
                var buttonRect = buttonObject.GetComponent<RectTransform>();
                buttonRect.SetWidth(_buttonWidth);
                buttonRect.SetHeight(_buttonHeight);

                // The container and the whole element are rebuilt after each button so later sizes
                // are computed against the current layout.
                LayoutRebuilder.ForceRebuildLayoutImmediate(_buttonsContainer.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            }

            // Default to first element
            if (newItems.Any())
            {
                // New options always reset the selection to the first one. With an empty list,
                // _current keeps its previous value.
                _current = 0;
            }
        }

        /// <summary>
        /// Clear all of the old switch buttons.
        /// </summary>
        private void ClearOldItems()
        {
            // The list is emptied first so index lookups never reach toggles that are about to be
            // destroyed.
            _switchToggles.Clear();

            var oldItems = new List<GameObject>();

            // Keep track of items added
            foreach (Transform child in _buttonsContainer.transform)
            {
                oldItems.Add(child.gameObject);
            }

            // Destroy them
            oldItems.Where(x => x.GetComponent<Toggle>() != null).ToList().ForEach(x => x.GetComponent<Toggle>().onValueChanged.RemoveAllListeners());
            // Destroy is deferred to the end of the frame, so the old children stay in the
            // container until then.
            oldItems.ForEach(x => Destroy(x));
        }
        
        /// <summary>
        /// Trigger callback OnSwitched.
        /// </summary>
        /// <param name="index"> Switch index. </param>
        /// <param name="text"> Switch text. </param>
        private void OnSwitched(int index, string text)
        {
            _changedEvent.Invoke(index, text);
        }

        /// <summary>
        /// Call when a switch button is clicked.
        /// </summary>
        /// <param name="toggle"> The switch button / toggle that was pressed. </param>
        private void OnSwitchButtonClicked(Toggle toggle)
        {
            // While the element is inactive in the hierarchy, toggle changes neither update
            // _current nor fire the changed event, and the visuals are not refreshed.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // Only the toggle turning on updates the value. The refresh below runs for both the
            // old and the new toggle.
            if (toggle.isOn)
            {
                // The index comes from the names list, not the toggle list. This relies on both
                // lists sharing the same order.
                int index = _switchItemNames.IndexOf(toggle.name);
                if(index == -1)
                {
                    Debug.LogError("ALRAREL_Switch - OnSwitchButtonClicked: Toggle name values do not " +
                        "match options.");
                }
                else
                {
                    _current = index;
                    OnSwitched(index, toggle.name);
                }
            }

            UpdateSwitchesUI();
        }

        #region INTERFACE

        public int GetValue()
        {
            return _current;
        }

        /// <summary>
        /// Set a switch button value as seleceted.
        /// </summary>
        /// <param name="text"> Button text to select. </param>
        /// <param name="ignoreListeners"> Ignore callback list. </param>
        public void SetValue(string text, bool ignoreListeners = false)
        {
            // The match ignores case using the current culture, so "on" selects "On".
            var item = _switchItemNames.FirstOrDefault(x => x.Equals(text, StringComparison.CurrentCultureIgnoreCase));
            if (item == null)
            {
                Debug.LogError($"ALRAREL_Switch - SetValue : Could not find button name {text}");
            }

            _current = _switchItemNames.IndexOf(item);

            // Before SetupUI only _current is stored. InitializeUI applies it later through
            // SetValue(int).
            if(_buttonsContainer == null)
            {
                // We haven't initialized the Switch UI yet
                return;
            }

            var btn = _switchToggles.FirstOrDefault(x => x.name.Equals(text, StringComparison.CurrentCultureIgnoreCase));
            if (btn != null)
            {
                if(ignoreListeners)
                {
                    // No onValueChanged callback runs, so neither OnSwitchButtonClicked nor
                    // _changedEvent is invoked.
                    btn.SetIsOnWithoutNotify(true);
                }
                else
                {
                    // Setting isOn raises onValueChanged, which reaches OnSwitchButtonClicked and
                    // invokes _changedEvent if the element is active.
                    btn.isOn = true;
                }

                // When a button is found, the stored index is taken from the toggle list, matching
                // the names index because both share one order.
                _current = _switchToggles.IndexOf(btn);
            }
            else
            {
                Debug.LogError($"ALRAREL_Switch - SetValue : Could not find button name {text}");
            }
            UpdateSwitchesUI();
        }

        /// <summary>
        /// Set a switch button value as seleceted.
        /// </summary>
        /// <param name="index"> Button index to select. </param>
        /// <param name="ignoreListeners"> Ignore callback list. </param>
        public void SetValue(int index, bool ignoreListeners = false)
        {
            // The index is stored before any check, so an out-of-range value is still returned by
            // GetValue.
            _current = index;

            if(_buttonsContainer == null)
            {
                // We haven't initialized the Switch UI yet
                return;
            }

            // Valid range is 0 to Count - 1. Anything else only logs and leaves every toggle as it
            // was.
            if (index >= 0 && _switchToggles.Count > index)
            {
                var btn = _switchToggles[index];
                if(ignoreListeners)
                {
                    btn.SetIsOnWithoutNotify(true);
                }
                else
                {
                    btn.isOn = true;
                }
            }
            else
            {
                Debug.LogError($"ALRAREL_Switch - SetValue : Index '{index}' does not exist in " +
                    $"'[0;{_switchToggles}]'");
            }
            UpdateSwitchesUI();
        }

        /// <summary>
        /// Add a listener to the switch button(s) value change sub-list.
        /// </summary>
        /// <param name="action"> Action to invoke when switch value changes. </param> 
        public void AddListener(UnityAction<int, string> action)
        {
            _changedEvent.AddListener(action);
        }

        /// <summary>
        /// Remove a listener from the switch button(s) value change sub-list.
        /// </summary>
        /// <param name="action"> Action to invoke when switch value changes. </param> 
        public void RemoveListener(UnityAction<int, string> action)
        {
            _changedEvent.RemoveListener(action);
        }

        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _changedEvent.RemoveAllListeners();
        }

        /// <summary>
        /// Set the theme color scheme for the button element.
        /// </summary>
        /// <param name="scheme"> Color scheme to use with the element. </param>
        public override void SetColors(SchemeType scheme)
        {
            if(_backgroundImage != null)
            {
                // The background uses the UI1 color of the scheme at Opacity7 alpha.
                var bgColor = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                bgColor.a = Colors.Opacity7;
                _backgroundImage.color = bgColor;

                foreach(var toggle in _switchToggles)
                {
                    toggle.colors = GetButtonColors(scheme, toggle.isOn);
                }
            }
        }

        /// <summary>
        /// Return the ColorBlock for a switch button based on a color scheme.
        /// </summary>
        /// <param name="scheme"> Color scheme, LIGHT or DARK. </param>
        /// <param name="toggled"> Is the button toggled on or not. </param>
        public static ColorBlock GetButtonColors(SchemeType scheme, bool toggled)
        {
            ColorBlock buttonColors = new ColorBlock();

            // Button colors for toggled, mouseover, mouse click states
            var color1 = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            // An unselected button is fully transparent in every state, so only the selected one
            // shows a fill. Hover and press reuse the same color, so pointer interaction does not
            // change the look.
            color1.a = toggled ? Colors.Opacity6 : 0.0f;

            // Lighter color for the disabled state
            var disabledColor = color1;
            // A disabled button that is selected keeps a tint at Opacity7. An unselected one stays
            // transparent.
            disabledColor.a = toggled ? Colors.Opacity7 : 0.0f;

            buttonColors.normalColor = color1;
            buttonColors.highlightedColor = color1;
            buttonColors.pressedColor = color1;
            buttonColors.selectedColor = color1;
            buttonColors.disabledColor = disabledColor;

            // Default/Other
            buttonColors.colorMultiplier = 1.0f;
            buttonColors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return buttonColors;
        }

        /// <summary>
        /// Set text and possible other options for the switch button UI elements.
        /// </summary>
        /// <param name="names"> Texts for the button names. </param>
        /// <param name="sprites"> Icons for the switch buttons. </param>
        public void SetOptions(List<string> names, List<Sprite> sprites = null)
        {
            Ensure.ArgumentNotNull(names, nameof(names));

            // The caller's list reference is stored, not a copy, so later edits to that list
            // change what the switch reports.
            _switchItemNames = names;
            _switchItemSprites = sprites;
            if (_switchItemSprites == null)
            {
                _switchItemSprites = new List<Sprite>();
            }

            // Make sure disabled list contains same amount of items
            if (_disabledSwitches.Count != names.Count)
            {
                // When the count changes, every switch is reset to enabled. For example, going
                // from 3 to 4 names gives four false entries and drops the old states. An equal
                // count keeps the current states.
                _disabledSwitches = new bool[names.Count].ToList();
            }

            // Before SetupUI only the data is kept. SetupUI passes the stored lists back in to
            // build the buttons.
            if (_buttonsContainer == null)
            {
                // We haven't initialized the Switch UI yet
                return;
            }

            var items = new List<Tuple<string, Sprite>>();
            // Create a tuple list
            foreach (var item in names.Select((name, index) => new { name, index }))
            {
                Sprite sprite = null;

                // May have less sprites than names..
                if (_switchItemSprites.Count > item.index)
                {
                    sprite = _switchItemSprites[item.index];
                }

                var newItem = new Tuple<string, Sprite>(item.name, sprite);
                items.Add(newItem);
            }

            // Clean up any old data first
            ClearOldItems();

            // Add configured items to the UI
            AddNewItems(items);
            // AddNewItems set _current to 0 but turned on no toggle. The refresh below colors
            // buttons by each toggle's isOn.
            UpdateSwitchesUI();
        }

        /// <summary>
        /// Disable or enable switch buttons.
        /// </summary>
        /// <param name="disabledList"> A list of true or false values, where each index corresponds
        /// to a switch button. </param>
        public void SetDisabled(List<bool> disabledList)
        {
            Ensure.ArgumentNotNull(disabledList, nameof(disabledList));

            // To make sure the lists match up...
            if(disabledList.Count != _switchItemNames.Count)
            {
                Debug.LogError("Can't disable switches as disabled list '" + String.Join(",", disabledList) + "' "
                    + "is not equal in length to switches '" + String.Join(",", GetNames()) + "'!");
            }
            else
            {
                // The list reference is stored. UpdateSwitchesUI indexes it by toggle position, so
                // its length must equal the toggle count.
                _disabledSwitches = disabledList;
                UpdateSwitchesUI();
            }
        }

        /// <summary>
        /// Update a switch buttons' disabled visual state.
        /// </summary>
        private void UpdateSwitchesUI()
        {
            if(_buttonsContainer == null)
            {
                // We haven't initialized the Switch UI yet
                return;
            }

            // Without an ALRAREL instance the dark scheme is used.
            var scheme = SchemeType.DARK;
            if (ALRAREL._instance != null)
            {
                scheme = ALRAREL._instance.GetScheme();
            }

            foreach (var button in _switchToggles.Select((toggle, index) => new { toggle, index }))
            {
                bool isDisabled = _disabledSwitches[button.index];
                var toggle = button.toggle;
                toggle.interactable = !isDisabled;
                toggle.colors = GetButtonColors(scheme, toggle.isOn);

                // Update label color
                var label = toggle.GetComponentInChildren<ALRAREL_Text>();
                FontColor fontColor = toggle.isOn ? FontColor.PRIMARY : FontColor.SECONDARY;
                // The disabled color overrides the selected and unselected colors.
                fontColor = isDisabled ? FontColor.DISABLED : fontColor;
                if (label != null)
                {
                    label.SetFont(FontType.BODY1, fontColor);
                }

                // Update mouse cursor
                var mouseCursor = toggle.GetComponent<ALRAREL_MouseCursorField>();
                mouseCursor.SetCursorType(isDisabled ? ALRAREL_MouseCursor.CursorType.DEFAULT : ALRAREL_MouseCursor.CursorType.HAND);
            }
        }

        /// <summary>
        /// Disable or enable all switch buttons.
        /// </summary>
        public void SetDisabledAll(bool disabled)
        {
            // The count comes from the names list so the new list passes the length check in
            // SetDisabled.
            int numberOfSwitches = _switchItemNames.Count;

            var disabledSwitchList = new bool[numberOfSwitches].ToList();
            for (int i = 0; i < numberOfSwitches; i++)
            {
                disabledSwitchList[i] = disabled;
            }

            SetDisabled(disabledSwitchList);
        }

        /// <summary>
        /// Retrieve the switch button names list.
        /// </summary>
        public List<string> GetNames()
        {
            return _switchItemNames;
        }

        #endregion // INTERFACE

        #endregion // METHODS
    }
}
