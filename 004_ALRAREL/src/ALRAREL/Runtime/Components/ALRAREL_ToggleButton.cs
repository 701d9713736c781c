/*
 * Implements a switch-style toggle built from four nested Unity Toggle components: a root, a
 * border inside it, a background inside that and a dot innermost, found by walking first children.
 * A click lands on whichever nested part is currently a raycast target and flips the root toggle.
 * The root's listener then stores the new value, raises the bool event and slides the dot with a
 * coroutine. The value, text and disabled flag are serialized fields, so setters called before
 * SetupUI still take effect when InitializeUI reapplies them. Colors are rebuilt on every state
 * update from the current scheme, falling back to light.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Toggle button with a dot that slides between the off and on positions
    /// to represent its state.
    /// </summary>
    [ExecuteInEditMode]
    public class ALRAREL_ToggleButton : ALRAREL_Element, I_ALRAREL_ToggleButton
    {
        /// <summary>
        /// Subscribers receive the new value; raised by OnToggled, and by SetToggled unless
        /// ignoreListeners is set.
        /// </summary>
        [SerializeField] private Events.UnityEventBool _toggleEvent = new Events.UnityEventBool();
        /// <summary>
        /// Holds the current value once the toggle is used: OnToggled and SetToggled overwrite it,
        /// and SetToggleStatus forces the root toggle to match it.
        /// </summary>
        [SerializeField] private bool _defaultValue;
        [SerializeField] private string _text;
        [SerializeField] private bool _disabled;

        /// <summary>
        /// The root toggle's isOn is the state; the other three are its descendants and only
        /// forward clicks to it.
        /// </summary>
        internal Toggle _toggle;
        internal Toggle _toggleDot;
        internal Toggle _toggleBackground;
        internal Toggle _toggleBorder;

        private ALRAREL_Text _textComponent;
        /// <summary>
        /// The dot sits at x 3 when off and 3 + 20 = 23 when on, always at y -10 in local space.
        /// </summary>
        private readonly float _dotStartPosition = 3;
        private readonly float _dotStartToEndPosition = 20;

        public override void SetupUI()
        {
            var image = gameObject.GetOrAddComponent<CanvasRenderer>();
            _textComponent = gameObject.GetComponentInChildren<ALRAREL_Text>(true);

            _toggle = gameObject.GetOrAddComponent<Toggle>();
            // Requires each level to have a first child carrying a Toggle; if one is missing,
            // UpdateToggledStatus throws.
            _toggleBorder = _toggle.transform.GetChild(0).GetComponent<Toggle>();
            _toggleBackground = _toggleBorder.transform.GetChild(0).GetComponent<Toggle>();
            _toggleDot = _toggleBackground.transform.GetChild(0).GetComponent<Toggle>();

            // Clearing before adding keeps repeated SetupUI calls from stacking duplicate
            // listeners.
            _toggle.onValueChanged.RemoveAllListeners();
            _toggleBackground.onValueChanged.RemoveAllListeners();
            _toggleBorder.onValueChanged.RemoveAllListeners();
            _toggleDot.onValueChanged.RemoveAllListeners();

            _toggle.onValueChanged.AddListener(value =>
            {
                OnToggled();
            });


            // Forwarding listeners are added only in play mode, so in edit mode clicks on the
            // nested toggles do not change the state.
            if (Application.isPlaying)
            {
                //background
                _toggleBackground.onValueChanged.AddListener(value =>
                {
                    // Flipping the root raises its onValueChanged, which runs OnToggled; the
                    // nested toggle's own isOn is ignored.
                    _toggle.isOn = !_toggle.isOn;
                });

                //border
                _toggleBorder.onValueChanged.AddListener(value =>
                {
                    _toggle.isOn = !_toggle.isOn;
                });

                //dot
                _toggleDot.onValueChanged.AddListener(value =>
                {
                    _toggle.isOn = !_toggle.isOn;
                });

                //update layout relative to size of text
                LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.GetComponent<RectTransform>());
            }

            // Places the dot without animation so it matches the root state right after setup.
            UpdateToggledStatus(false);
        }

        public override void InitializeUI()
        {
            SetText(_text);
            // Applies the serialized value without raising the event; even when the value is
            // unchanged, SetToggled still syncs the root toggle.
            SetToggled(_defaultValue, true);
            SetDisabled(_disabled);

            //update layout relative to size of text
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.GetComponent<RectTransform>());
            UpdateToggledStatus(false);
        }

        /// <summary>
        /// inside toggle's onChange method
        /// </summary>
        internal void OnToggled()
        {
            // The root isOn has already changed by now; when disabled, the stored value and the
            // event are left untouched.
            if (_disabled)
            {
                return;
            }

            _defaultValue = _toggle.isOn;
            _toggleEvent.Invoke(_defaultValue);
            SetToggleStatus();
        }

        /// <summary>
        /// Forces the root toggle to the stored value without re-triggering its listener, then
        /// animates the dot to match.
        /// </summary>
        private void SetToggleStatus()
        {
            if (_toggle.isOn != _defaultValue)
            {
                _toggle.SetIsOnWithoutNotify(_defaultValue);
            }

            UpdateToggledStatus(true);
        }


        private void OnEnable()
        {
            // Unity stops coroutines when the object is deactivated, so a cut-short slide would
            // leave the dot mid-way; snapping on enable restores its end position.
            if(Application.isPlaying)
            {
                UpdateToggledStatus(false);
            }

        }

        private void UpdateToggledStatus(bool animate = false)
        {
            // Throws when SetupUI has not found the child toggles.
            if (_toggleDot == null || _toggleBorder == null || _toggleBackground == null)
            {
                throw new System.Exception();
            }

            bool value = _toggle.isOn;

            // StartCoroutine cannot run on an inactive object, so the slide is used only when
            // active in play mode; otherwise the dot jumps, e.g. to (23, -10, 0) when on.
            if (Application.isPlaying && animate && this.gameObject.activeInHierarchy)
            {
                StartCoroutine(MoveDot(value));
            }
            else
            {
                RectTransform dotRect = _toggleDot.GetComponent<RectTransform>();
                Vector3 dotPosition = new Vector3(_dotStartPosition + (value ? _dotStartToEndPosition : 0), -10, 0);
                dotRect.localPosition = dotPosition;
            }

            if (ALRAREL._instance == null)
            {
                SetColors(SchemeType.LIGHT);
            }
            else
            {
                SetColors(ALRAREL._instance.GetScheme());
            }

            // Only the parts visible in a state take clicks: the background when on, the border
            // and dot when off. Either way the click reaches a forwarding listener.
            _toggleBorder.GetComponent<Image>().raycastTarget = !value;
            _toggleBackground.GetComponent<Image>().raycastTarget = value;
            _toggleDot.GetComponent<Image>().raycastTarget = !value;
        }

        public void AddListener(UnityAction<bool> action)
        {
            Ensure.ArgumentNotNull(action, "action");

            _toggleEvent.AddListener(action);
        }

        public void SetToggled(bool toggled, bool ignoreListeners = false)
        {
            // The event fires only on a real change; an equal value raises nothing but still
            // resyncs the visuals below.
            if (toggled != _defaultValue)
            {
                _defaultValue = toggled;

                if (!ignoreListeners)
                {
                    _toggleEvent.Invoke(_defaultValue);
                }
            }

            // Before SetupUI only the stored value changes; InitializeUI applies it later.
            if (_toggle != null)
            {
                SetToggleStatus();
                // SetToggleStatus starts a slide; this then places the dot at its end position
                // immediately.
                UpdateToggledStatus(animate: false);
            }
            
        }

        public bool GetValue()
        {
            if(_toggle != null)
            {
                return _toggle.isOn;
            }
            else
            {
                return _defaultValue;
            }
        }

        public override void SetColors(SchemeType scheme)
        {
            bool value = _toggle != null ? _toggle.isOn : _defaultValue;
            // On gives a white dot, a scheme-colored background and a hidden border; off gives a
            // translucent dot and border over a hidden background.
            _toggleDot.colors = !value ? GetToggleDotColors(scheme) : GetDotOnColors();
            _toggleBackground.colors = value ? GetToggleBackgroundColors(scheme) : GetTransparentColors();
            _toggleBorder.colors = !value ? GetToggleBorderColors(scheme) : GetTransparentColors();
            // Assumes a child ALRAREL_Text was found by SetupUI.
            _textComponent.SetColors(scheme);
        }

        public override void SetFonts()
        {
        }

        public void SetText(string text)
        {
            Ensure.ArgumentNotNull(text, "text");

            // Kept so InitializeUI can reapply text set before setup.
            _text = text;

            if (_textComponent != null)
            {
                _textComponent.SetText(text);
            }
        }


        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;

            // Before setup only the flag is stored for InitializeUI. All four toggles are made
            // non-interactable, so no nested part can forward a click.
            if (_toggle != null)
            {
                _toggle.interactable = !disabled;
                _toggleDot.interactable = !disabled;
                _toggleBorder.interactable = !disabled;
                _toggleBackground.interactable = !disabled;

                _textComponent.SetFont(FontType.BODY1, disabled ? FontColor.DISABLED : FontColor.PRIMARY, false);
            }
        }

        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();

            // Also drops external subscribers added through AddListener; requires the child
            // toggles found by SetupUI.
            _toggleEvent.RemoveAllListeners();
            _toggle.onValueChanged.RemoveAllListeners();
            _toggleBackground.onValueChanged.RemoveAllListeners();
            _toggleBorder.onValueChanged.RemoveAllListeners();
            _toggleDot.onValueChanged.RemoveAllListeners();
        }

        /// <summary>
        /// WARNING: be careful with OnDestroy and editor time
        /// </summary>
        private void OnDestroy()
        {
            RemoveAllListeners();
        }

        #region FUNCTIONS
        /// <summary>
        /// Slides the dot over the FAST duration using unscaled time, so a zero timeScale does not
        /// halt it.
        /// </summary>
        private IEnumerator MoveDot(bool toggled)
        {
            float start = Time.unscaledTime;

            RectTransform rectTransform = _toggleDot.GetComponent<RectTransform>();
            Vector3 dotPosition = new Vector3(_dotStartPosition, -10, 0);

            float deltaTime = Time.unscaledTime - start;
            while (deltaTime < Motion.GetDurationInSecs(Durations.FAST))
            {
                deltaTime = Time.unscaledTime - start;

                float scaledDeltaTime = deltaTime / Motion.GetDurationInSecs(Durations.FAST);
                // Progress runs from 0 to 1 when turning on and from 1 to 0 when turning off; at
                // halfway, both give x = 3 + 0.5 × 20 = 13.
                scaledDeltaTime = toggled ? scaledDeltaTime : 1f - scaledDeltaTime;
                dotPosition.x = _dotStartPosition + (scaledDeltaTime * _dotStartToEndPosition);
                rectTransform.localPosition = dotPosition;
                yield return new WaitForEndOfFrame();
            }

            // Snaps to the exact end position, since the last frame's progress rarely lands on
            // exactly 0 or 1.
            dotPosition.x = _dotStartPosition + (toggled ? _dotStartToEndPosition : 0);
            rectTransform.localPosition = dotPosition;
            yield return new WaitForEndOfFrame();
        }

        #region COLORS

        private ColorBlock GetToggleBackgroundColors(SchemeType scheme)
        {
            ColorBlock cb = new ColorBlock();

            // Full-strength UI2 is the normal tint; this copy with Opacity5 alpha is used only for
            // the disabled state.
            Color color = (scheme == SchemeType.LIGHT ? Colors.UI2_Light : Colors.UI2_Dark);
            color.a = Colors.Opacity5;

            cb.normalColor = (scheme == SchemeType.LIGHT ? Colors.UI2_Light : Colors.UI2_Dark);
            cb.highlightedColor = (scheme == SchemeType.LIGHT ? Colors.UI3_Light : Colors.UI3_Dark);
            cb.pressedColor = cb.normalColor;
            cb.selectedColor = cb.normalColor;
            cb.disabledColor = color;
            cb.colorMultiplier = 1;
            cb.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return cb;
        }

        private ColorBlock GetToggleBorderColors(SchemeType scheme)
        {
            ColorBlock cb = new ColorBlock();

            Color color = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            color.a = Colors.Opacity4;

            // Unlike the dot, the border gets a distinct highlighted alpha, so hovering changes
            // it.
            Color highlighted = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            highlighted.a = Colors.Opacity3;

            Color disabled = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            disabled.a = Colors.Opacity7;

            cb.normalColor = color;
            cb.highlightedColor = highlighted;
            cb.pressedColor = cb.normalColor;
            cb.selectedColor = cb.normalColor;
            cb.disabledColor = disabled;
            cb.colorMultiplier = 1;
            cb.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return cb;
        }

        private ColorBlock GetToggleDotColors(SchemeType scheme)
        {
            ColorBlock cb = new ColorBlock();

            Color color = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            color.a = Colors.Opacity3;

            Color highlighted = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            highlighted.a = Colors.Opacity2;

            Color disabled = (scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark);
            disabled.a = Colors.Opacity5;

            cb.normalColor = color;
            cb.highlightedColor = cb.normalColor;
            cb.pressedColor = cb.normalColor;
            cb.selectedColor = cb.normalColor;
            cb.disabledColor = disabled;
            cb.colorMultiplier = 1;
            cb.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return cb;
        }

        /// <summary>
        /// The dot on the filled background is white in the normal, highlighted and selected
        /// states; disabled is white at Opacity5 alpha.
        /// </summary>
        private ColorBlock GetDotOnColors()
        {
            ColorBlock cb = new ColorBlock();

            cb.normalColor = Colors.White;
            cb.highlightedColor = Colors.White;
            cb.selectedColor = Colors.White;

            Color disabled = Colors.White;
            disabled.a = Colors.Opacity5;
            cb.disabledColor = disabled;

            cb.colorMultiplier = 1;

            return cb;
        }

        private ColorBlock GetTransparentColors()
        {
            ColorBlock cb = new ColorBlock();
            // A zero multiplier scales the tint to zero, so a part using this block is drawn
            // invisible in every state.
            cb.colorMultiplier = 0;

            return cb;
        }

        #endregion
        #endregion
    }
}
