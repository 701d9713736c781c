/*
 * Turns a Unity Toggle into a checkbox with checked, indeterminate, neutral and disabled states.
 * SetupUI must run first: it finds the child images and label by position, loads four sprites from
 * Resources and routes toggle changes into OnChecked. InitializeUI then copies the serialized
 * state onto the UI without firing the check event. Each state setter stores its flag and calls
 * UpdateStatus, which picks the background and icon sprites and sets interactability. UpdateStatus
 * ends in UpdateColors, which picks one of the ColorBlocks that SetColors built for a light or
 * dark scheme.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_Checkbox : ALRAREL_Element, I_ALRAREL_Checkbox
    {
        [SerializeField]
        bool _checked;
        [SerializeField]
        bool _indeterminate;
        [SerializeField]
        bool _neutral;
        [SerializeField]
        bool _disabled;
        [SerializeField]
        string _label = "Label";
        /// <summary>
        /// Serialized, so listeners can be wired in the inspector as well as through
        /// AddListenerOnToggle; RemoveAllListeners clears both kinds.
        /// </summary>
        [SerializeField]
        Events.UnityEventBool _checkEvent = new();

        internal Toggle _toggle;
        Image _checkboxImage;
        Image _iconImage;
        internal ALRAREL_Text _textComponent;
        Sprite _inactiveBackgroundSprite;
        Sprite _activeBackgroundSprite;
        Sprite _checkmarkIcon;
        Sprite _indeterminateIcon;

        /// <summary>
        /// Cached ColorBlocks for the current scheme, filled by SetColors; UpdateColors only picks
        /// among them, so a scheme change must go through SetColors.
        /// </summary>
        ColorBlock _uncheckedColors;
        ColorBlock _primaryColors;
        ColorBlock _secondaryColors;
        Color _iconColor;

        /// <summary>
        /// Create UI composition independent of current property values. Get necessary component references.
        /// </summary>
        public override void SetupUI()
        {
            // References are found by hierarchy position: child 0 holds the box image and its own
            // child 0 holds the icon. Reordering the prefab breaks these lookups.
            _toggle = transform.GetComponent<Toggle>();
            _checkboxImage = transform.GetChild(0).GetComponent<Image>();
            _iconImage = transform.GetChild(0).GetChild(0).GetComponent<Image>();
            _textComponent = transform.GetComponentInChildren<ALRAREL_Text>();

            // load resources
            // NOTE: in order to seamlessly work when package is installed as read-only package, resources path is used instead of asset bundles
            // checkbox is composed of two sprites: background border and colored background, in order to programmatically change colors (e.g. on illuminated surfaces)
            _inactiveBackgroundSprite = Resources.Load<Sprite>("SVG/Checkbox_border");
            if (_inactiveBackgroundSprite == null)
            {
                // Failing here stops setup before the toggle listener and colors are applied, so a
                // checkbox with missing sprites never reaches a half-configured state.
                throw new MissingReferenceException("Could not find 'SVG/Checkbox_border' sprite!");
            }
            _activeBackgroundSprite = Resources.Load<Sprite>("SVG/Checkbox");
            if (_activeBackgroundSprite == null)
            {
                throw new MissingReferenceException("Could not find 'SVG/Checkbox' sprite!");
            }
            _checkmarkIcon = Resources.Load<Sprite>("Icons/Checkmark_32x32px_96dpi");
            if (_checkmarkIcon == null)
            {
                throw new MissingReferenceException("Could not find 'SVG/Checkmark_32x32px_96dpi' sprite!");
            }
            _indeterminateIcon = Resources.Load<Sprite>("Icons/Minus_32x32px_96dpi");
            if (_indeterminateIcon == null)
            {
                throw new MissingReferenceException("Could not find 'SVG/Minus_32x32px_96dpi' sprite!");
            }

            // forward value changes of the toggle to the checkbox state and its listeners
            _toggle.onValueChanged.AddListener(value =>
            {
                // The lambda is added to the toggle's own event, not to _checkEvent, so
                // RemoveAllListeners does not detach it.
                OnChecked(value);
            });

            // use normalized colors matching standard dark-color scheme
            SetColors(SchemeType.DARK);
        }

        /// <summary>
        /// Set optional properties
        /// </summary>
        public override void InitializeUI()
        {
            // ignoreListeners is true, so the toggle is synced without raising onValueChanged and
            // no user check event fires during initialization. The inner setters skip their own
            // UpdateStatus so it runs once at the end.
            SetCheckedInner(_checked, true);
            SetIndeterminateInner(_indeterminate);
            SetNeutralInner(_neutral);
            SetDisabledInner(_disabled);
            SetLabel(_label);
            UpdateStatus();
        }

        void OnValidate()
        {
            // In the editor this can run before SetupUI; SetCheckedInner and UpdateStatus then
            // return early because _toggle is null, and only the stored fields change.
            InitializeUI();
        }

        void OnChecked(bool value)
        {
            // _checked is assigned before the event fires, so a listener calling IsChecked already
            // sees the new value.
            _checked = value;
            _checkEvent.Invoke(value); // user defined event executed after value is assigned to toggle and _checked
            UpdateStatus();
        }

        /// <summary>
        /// Sets checked state of checkbox, optionally without notifying the toggle's listeners
        /// </summary>
        public void SetChecked(bool value, bool ignoreListeners = false) => SetCheckedInner(value, ignoreListeners, true);

        /// <summary>
        /// Through SetChecked with ignoreListeners false, setting isOn raises onValueChanged, which
        /// goes to OnChecked and fires the user event. UpdateStatus then runs again here, which is
        /// harmless because it only reapplies sprites and colors.
        /// </summary>
        void SetCheckedInner(bool value, bool ignoreListeners = false, bool updateStatus = false)
        {
            _checked = value;

            if (_toggle == null)
            {
                return;
            }

            if (ignoreListeners)
            {
                _toggle.SetIsOnWithoutNotify(value);
            }
            else
            {
                _toggle.isOn = value;
            }

            if (updateStatus)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Gets whether checkbox is checked state
        /// </summary>
        public bool IsChecked() => _checked;

        /// <summary>
        /// Sets checkbox to indeterminate state
        /// </summary>
        public void SetIndeterminate(bool indeterminate)
        {
            // An unchanged value returns without calling UpdateStatus, avoiding a redundant visual
            // refresh; SetNeutral and SetDisabled follow the same pattern.
            if (indeterminate != _indeterminate)
            {
                SetIndeterminateInner(indeterminate, true);
            }
        }

        void SetIndeterminateInner(bool indeterminate, bool updateStatus = false)
        {
            _indeterminate = indeterminate;

            if (updateStatus)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Sets checkbox to neutral state
        /// </summary>
        public void SetNeutral(bool neutral)
        {
            if (neutral != _neutral)
            {
                SetNeutralInner(neutral, true);
            }
        }

        void SetNeutralInner(bool neutral, bool updateStatus = false)
        {
            _neutral = neutral;

            if (updateStatus)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Sets checkbox to disabled state
        /// </summary>
        public void SetDisabled(bool disabled)
        {
            if (disabled != _disabled)
            {
                SetDisabledInner(disabled, true);
            }
        }

        void SetDisabledInner(bool disabled, bool updateStatus = false)
        {
            _disabled = disabled;

            if (updateStatus)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Set text of checkbox
        /// </summary>
        public void SetLabel(string label)
        {
            // The label is stored even before setup, so InitializeUI can apply it later once the
            // text component is found.
            _label = label;

            if (_textComponent != null)
            {
                _textComponent.SetText(_label);
            }
        }

        /// <summary>
        /// Add action to function execution when checkbox is checked/ unchecked
        /// </summary>
        public void AddListenerOnToggle(UnityEngine.Events.UnityAction<bool> action) => _checkEvent.AddListener(action);

        /// <summary>
        /// Removes all listeners, then calls parents' method
        /// </summary>
        public override void RemoveAllListeners()
        {
            // Only the check event's subscribers are cleared here; the toggle-to-OnChecked routing
            // set up in SetupUI stays active.
            base.RemoveAllListeners();
            _checkEvent.RemoveAllListeners();
        }

        /// <summary>
        /// Update UI states of checkbox according to current properties
        /// </summary>
        void UpdateStatus()
        {
            if (_toggle == null)
            {
                return;
            }

            // update checkbox and icon sprite
            bool isChecked = _checked || _indeterminate;
            // Indeterminate counts as visually checked. For example, _checked false and
            // _indeterminate true gives the active background with the minus icon shown.
            // Indeterminate also wins over the checkmark when both flags are set.
            _checkboxImage.sprite = isChecked ? _activeBackgroundSprite : _inactiveBackgroundSprite;
            _iconImage.sprite = _indeterminate ? _indeterminateIcon : _checkmarkIcon;
            _iconImage.gameObject.SetActive(isChecked);

            // update active field (functions)
            _toggle.interactable = !_disabled;

            // call function which handles coloring of UI elements
            UpdateColors();
        }

        public override void SetColors(SchemeType scheme)
        {
            // Each call rebuilds every block for the scheme and reapplies colors at once. Before
            // SetupUI, UpdateColors would dereference null references, so the first call comes at
            // the end of SetupUI.
            _uncheckedColors = GetUncheckdColors(scheme);
            _primaryColors = GetPrimaryCheckedColors(scheme);
            _secondaryColors = GetSecondaryCheckedColors(scheme);
            _iconColor = GetCheckIconColor(scheme);
            UpdateColors();
        }

        void UpdateColors()
        {
            // Colors follow only _checked, so an unchecked but indeterminate box keeps the
            // unchecked colors while showing the active sprite. Neutral swaps the primary checked
            // colors for the secondary ones.
            ColorBlock checkedColors = _neutral ? _secondaryColors : _primaryColors;
            _toggle.colors = _checked ? checkedColors : _uncheckedColors;
            _iconImage.color = _iconColor;
        }

        /// <summary>
        /// The unchecked block is the UI1 color at Opacity4. Hover and press share Opacity3, and
        /// the disabled state uses Opacity6; the toggle shows it when interactable is false.
        /// </summary>
        ColorBlock GetUncheckdColors(SchemeType scheme)
        {
            ColorBlock colors = new();
            Color normal = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            normal.a = Colors.Opacity4;
            colors.normalColor = normal;
            Color pressedHigh = normal;
            pressedHigh.a = Colors.Opacity3;
            colors.highlightedColor = pressedHigh;
            colors.pressedColor = pressedHigh;
            colors.selectedColor = normal;
            Color disabled = normal;
            disabled.a = Colors.Opacity6; // State: disabled
            colors.disabledColor = disabled;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            // A multiplier of 1 applies the block colors unchanged to the target graphic.
            colors.colorMultiplier = 1f;

            return colors;
        }

        ColorBlock GetPrimaryCheckedColors(SchemeType scheme)
        {
            ColorBlock colors = new();
            Color normal = (scheme == SchemeType.LIGHT) ? Colors.UI2_Light : Colors.UI2_Dark;
            colors.normalColor = normal;
            // The primary block keeps the UI2 color at full alpha and switches to UI3 on hover and
            // press instead of changing opacity.
            Color pressedHigh = (scheme == SchemeType.LIGHT) ? Colors.UI3_Light : Colors.UI3_Dark;
            colors.highlightedColor = pressedHigh;
            colors.pressedColor = pressedHigh;
            colors.selectedColor = normal;
            Color disabled = normal;
            disabled.a = Colors.Opacity6; // State: disabled
            colors.disabledColor = disabled;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            colors.colorMultiplier = 1f;

            return colors;
        }

        ColorBlock GetSecondaryCheckedColors(SchemeType scheme)
        {
            ColorBlock colors = new();
            // The secondary (neutral) block reuses UI1 as the unchecked block does, but at
            // Opacity3 with Opacity2 on hover and press.
            Color normal = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            normal.a = Colors.Opacity3;
            colors.normalColor = normal;
            Color pressedHigh = normal;
            pressedHigh.a = Colors.Opacity2;
            colors.highlightedColor = pressedHigh;
            colors.pressedColor = pressedHigh;
            colors.selectedColor = normal;
            Color disabled = normal;
            disabled.a = Colors.Opacity6; // State: disabled
            colors.disabledColor = disabled;
            colors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            colors.colorMultiplier = 1f;

            return colors;
        }

        Color GetCheckIconColor(SchemeType scheme)
        {
            // Base3 at Opacity1 is applied directly to the icon image, so it is the same for the
            // checkmark and minus icons and for every state.
            Color icon = scheme == SchemeType.LIGHT ? Colors.Base3_Light : Colors.Base3_Dark;
            icon.a = Colors.Opacity1;
            return icon;
        }
    }
}
