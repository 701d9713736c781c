/*
 * A UI button element that shows either a text label or an icon, takes its colors from a light or
 * dark scheme, and fires a UnityEvent when clicked or when a press is held long enough. SetupUI
 * caches child references by their position and routes the Unity Button's onClick to the private
 * OnClick. InitializeUI then replays the serialized fields through the setters. Each setter only
 * changes visuals once its cached reference exists, so SetupUI must run first. Static helpers
 * build a ColorBlock for each combination of button type and color type. The pointer handlers and
 * Update implement hold-to-activate: a long enough press calls OnClick and sets a flag, and the
 * next click that reaches OnClick is then consumed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    public class ALRAREL_Button : ALRAREL_Element, I_ALRAREL_Button, IPointerDownHandler, IPointerUpHandler
    {

        #region Fields
        /// <summary>
        /// Chooses the text or icon layout in SetButtonType and also picks the ColorBlock builder
        /// in GetButtonColors.
        /// </summary>
        [SerializeField] public ButtonType _type;
        [SerializeField] public ColorType _colorType;
        /// <summary>
        /// Kept in sync by SetText, so InitializeUI can apply it once the text component is cached.
        /// </summary>
        [SerializeField] public string _text;
        [SerializeField] public Sprite _sprite;
        /// <summary>
        /// Serialized but private; change it through SetDisabled so the Button's interactable
        /// state, fonts and colors follow.
        /// </summary>
        [SerializeField] private bool _disabled;
        [SerializeField] public UnityEvent _onClicked;
        /// <summary>
        /// Seconds a press must be held before Update fires OnClick; zero or less turns
        /// hold-to-activate off.
        /// </summary>
        [SerializeField] public float _holdActivateTimeInSec;

        private Image _iconImageComponent;
        private Sprite _textBackgroundImage;
        private Sprite _iconBackgroundImage;
        private ALRAREL_Text _textComponent;
        private GameObject _textContainer;
        private GameObject _iconContainer;
        private Button _button;

        /// <summary>
        /// Unscaled seconds held so far in the current press; OnPointerUp resets it to zero.
        /// </summary>
        private float _holdActivateAccumulateTime;
        private bool _holdingDown;
        /// <summary>
        /// Set once a hold has fired: it stops Update from firing again during the same press and
        /// makes OnClick consume the next click.
        /// </summary>
        private bool _holdActivated;

        private Image _backgroundImage;
        #endregion

        #region Override Methods
        public override void SetupUI()
        {
            _textComponent = GetComponentInChildren<ALRAREL_Text>(true);
            // The hierarchy order is fixed: child 0 holds the text and child 1 the icon, and the
            // icon Image lookup below depends on this.
            _textContainer = transform.GetChild(0).gameObject;
            _iconContainer = transform.GetChild(1).gameObject;
            _iconImageComponent = _iconContainer.GetComponentInChildren<Image>(true);
            _backgroundImage = gameObject.GetOrAddComponent<Image>();
            // Both background sprites are loaded once here; SetButtonType picks between them.
            _textBackgroundImage = Resources.Load<Sprite>("SVG/TextButton");
            _iconBackgroundImage = Resources.Load<Sprite>("SVG/Button");

            // Guarantees _onClicked exists before AddListener, RemoveListener and OnClick use it.
            if (_onClicked == null)
            {
                _onClicked = new UnityEvent();
            }

            _button = GetComponentInChildren<Button>();
            // Navigation mode None keeps keyboard or gamepad navigation from moving selection onto
            // this button.
            var navigation = new Navigation() { mode = Navigation.Mode.None };
            _button.navigation = navigation;
            // Clearing the runtime listeners first means a repeated SetupUI leaves a single
            // OnClick listener instead of stacking duplicates that would fire _onClicked more than
            // once.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => { OnClick(); });
        }

        /// <summary>
        /// Real clicks, Click() and hold activation all end up here, and only this method invokes
        /// _onClicked.
        /// </summary>
        private void OnClick()
        {
            // Consumes the click that follows a hold activation, so one long press does not invoke
            // _onClicked twice.
            if (_holdActivated)
            {
                _holdActivated = false;
                return;
            }
            if (!_disabled)
            {
                _onClicked.Invoke();
            }
        }

        /// <summary>
        /// The order matters: SetButtonType and SetColorType recolor using the current _disabled,
        /// and SetDisabled then finishes with fonts and colors that reflect every serialized field.
        /// </summary>
        public override void InitializeUI()
        {
            SetText(_text);
            SetButtonType(_type);
            SetColorType(_colorType);
            SetDisabled(_disabled);
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>()); // To make sure the text starts in the center
        }

        /// <summary>
        /// Goes through the Unity Button's onClick rather than calling OnClick directly, so any
        /// other listeners on that Button also run. The disabled and hold checks in OnClick still
        /// apply.
        /// </summary>
        public void Click()
        {
            if (_button != null && _button.interactable && !_disabled)
            {
                _button.onClick.Invoke();
            }
        }

        private void OnEnable()
        {
            // Deal with first initialization before UI exists
            if (ALRAREL._instance == null)
            {
                return;
            }
            // Each time the object becomes active, it passes itself to the shared instance's
            // UpdateColor.
            ALRAREL._instance.UpdateColor(this);
        }

        #endregion

        #region Functions

        /// <summary>
        /// The flag is stored even before SetupUI. Interactable state, font and colors change only
        /// once _button is cached, and the DARK scheme is used when no ALRAREL instance exists.
        /// </summary>
        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;
            if (_button != null)
            {
                _button.interactable = !_disabled;
                SetFonts();
                var colorScheme = (ALRAREL._instance == null) ? SchemeType.DARK : ALRAREL._instance._scheme;
                SetColors(colorScheme);
            }
        }

        /// <summary>
        /// Listeners go on _onClicked, not on the Unity Button, so they are gated by OnClick's
        /// disabled and hold checks.
        /// </summary>
        public void AddListener(UnityAction action)
        {
            _onClicked.AddListener(action);
        }

        public void RemoveListener(UnityAction action)
        {
            _onClicked.RemoveListener(action);
        }

        /// <summary>
        /// Also clears _onClicked. The internal OnClick listener on the Unity Button stays, so the
        /// button keeps working once listeners are added again.
        /// </summary>
        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _onClicked.RemoveAllListeners();
        }
        #endregion

        #region Color and Design Functions
        /// <summary>
        /// The ColorBlock drives the Unity Button's state tints. The icon color is set directly
        /// because it depends on _disabled. _iconImageComponent is not null-checked, so this needs
        /// SetupUI to have run.
        /// </summary>
        public override void SetColors(SchemeType scheme)
        {
            var colors = GetButtonColors(scheme, _colorType, _type);
            if (_button != null)
            {
                _button.colors = colors;
            }
            _iconImageComponent.color = GetIconColor(scheme, _colorType, _disabled);
        }

        public override void SetFonts()
        {
            var fontColor = (FontColor.DISABLED_WHITE);
            // Primary buttons use WHITE text, or DISABLED_WHITE when disabled. Other color types
            // use HIGHLIGHT, or PRIMARY when disabled. One of the two branches always replaces the
            // initial value.
            if (_colorType == ColorType.PRIMARY) { fontColor = ((_disabled) ? FontColor.DISABLED_WHITE : FontColor.WHITE); }
            else { fontColor = ((_disabled) ? FontColor.PRIMARY : FontColor.HIGHLIGHT); }
            if (_textComponent != null)
            {
                _textComponent.SetFont(FontType.TITLE1, fontColor);
            }
        }

        public void SetText(string text)
        {
            if (_textComponent != null)
            {
                _textComponent.SetText(text);
            }
            // Stored even when the text component is not cached yet, so InitializeUI applies it
            // later.
            _text = text;
        }

        public void SetColorType(ColorType type)
        {
            _colorType = type;
            // Recoloring waits until the text component is cached; the stored type is picked up by
            // InitializeUI.
            if (_textComponent != null)
            {
                var colorScheme = SchemeType.DARK;
                if (ALRAREL._instance != null) { colorScheme = ALRAREL._instance.GetScheme(); }

                SetColors(colorScheme);
            }

        }

        public void SetButtonType(ButtonType type)
        {
            _type = type;
            if (_textComponent != null)
            {
                switch (_type)
                {
                    case ButtonType.TEXTBUTTON:
                        _textContainer.SetActive(true);
                        _iconContainer.SetActive(false);
                        // A text button shows only the text container and uses the text-button
                        // background.
                        _backgroundImage.sprite = _textBackgroundImage;
                        break;
                    case ButtonType.ICONBUTTON:
                        _textContainer.SetActive(false);
                        _iconContainer.SetActive(true);
                        _backgroundImage.sprite = _iconBackgroundImage;
                        // An icon button also applies the stored _sprite, so a SetIcon made before
                        // setup takes effect here.
                        _iconImageComponent.sprite = _sprite;
                        break;
                }
                // Image.color multiplies the sprite, so resetting it to white leaves no earlier
                // tint on the background.
                _backgroundImage.color = Color.white;
                var colorScheme = SchemeType.DARK;
                if (ALRAREL._instance != null) { colorScheme = ALRAREL._instance.GetScheme(); }

                SetColors(colorScheme);
            }

        }

        public void SetIcon(Sprite iconSprite)
        {
            if (_iconImageComponent != null)
            {
                _iconImageComponent.sprite = iconSprite;
            }
            _sprite = iconSprite;
        }

        #endregion

        #region Static Helper Functions
        /// <summary>
        /// Selects one of six builders by button type, then by color type. A value outside these
        /// cases leaves the all-default ColorBlock. For example, TEXTBUTTON with SECONDARY uses
        /// GetSecondaryTextButtonColor(scheme). The fade duration is then set for every case.
        /// </summary>
        public static ColorBlock GetButtonColors(SchemeType scheme, ColorType colorType, ButtonType type)
        {
            var cb = new ColorBlock();
            switch (type)
            {
                case ButtonType.TEXTBUTTON:
                    switch (colorType)
                    {
                        case ColorType.PRIMARY:
                            cb = GetPrimaryTextButtonColor(scheme);
                            break;
                        case ColorType.SECONDARY:
                            cb = GetSecondaryTextButtonColor(scheme);
                            break;
                        case ColorType.TERTIARY:
                            cb = GetTertiaryTextButtonColor(scheme);
                            break;
                    }
                    break;
                case ButtonType.ICONBUTTON:
                    switch (colorType)
                    {
                        case ColorType.PRIMARY:
                            cb = GetPrimaryIconButtonColor(scheme);
                            break;
                        case ColorType.SECONDARY:
                            cb = GetSecondaryIconButtonColor(scheme);
                            break;
                        case ColorType.TERTIARY:
                            cb = GetTertiaryIconButtonColor(scheme);
                            break;
                    }
                    break;
            }
            cb.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);
            return cb;

        }

        public static Color GetIconColor(SchemeType scheme, ColorType type, bool disabled)
        {
            // Primary icons stay white and only their alpha changes; secondary and tertiary take
            // the scheme's UI1 color. Both use Opacity5 when disabled.
            var iconColor = Color.white;
            switch (type)
            {
                case ColorType.PRIMARY:
                    iconColor.a = ((disabled) ? Colors.Opacity3 : Colors.Opacity1);
                    break;
                case ColorType.SECONDARY:
                    iconColor = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
                    iconColor.a = ((disabled) ? Colors.Opacity5 : Colors.Opacity2);
                    break;
                case ColorType.TERTIARY:
                    iconColor = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
                    iconColor.a = ((disabled) ? Colors.Opacity5 : Colors.Opacity3);
                    break;
            }
            return iconColor;
        }

        public static ColorBlock GetPrimaryTextButtonColor(SchemeType scheme)
        {
            // new ColorBlock() starts with every field zeroed, so each builder sets every state
            // color and the multiplier itself.
            var cb = new ColorBlock();

            cb.normalColor = ((scheme == SchemeType.LIGHT) ? Colors.UI3_Light : Colors.UI3_Dark);
            cb.highlightedColor = ((scheme == SchemeType.LIGHT) ? Colors.UI2_Light : Colors.UI2_Dark);
            cb.pressedColor = ((scheme == SchemeType.LIGHT) ? Colors.UI4_Light : Colors.UI4_Dark);
            cb.disabledColor = ((scheme == SchemeType.LIGHT) ? Colors.UI2_Light : Colors.UI2_Dark);
            cb.selectedColor = cb.normalColor;
            // The colors are structs read through ColorBlock properties, so alpha is changed on a
            // copy that is then assigned back.
            var disabledColor = cb.disabledColor;
            disabledColor.a = Colors.Opacity5;
            cb.disabledColor = disabledColor;
            // The state tint is scaled by colorMultiplier, and the zeroed default of 0 would turn
            // every state black.
            cb.colorMultiplier = 1;

            return cb;
        }

        public static ColorBlock GetSecondaryTextButtonColor(SchemeType scheme)
        {
            var cb = new ColorBlock();
            // One base color with alpha varied per state: Opacity6 normal, Opacity5 highlighted,
            // and Opacity7 for pressed and disabled. Selected equals normal.
            var baseColor = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
            baseColor.a = Colors.Opacity6;
            cb.normalColor = baseColor;
            var highlightColor = baseColor;
            highlightColor.a = Colors.Opacity5;
            cb.highlightedColor = highlightColor;
            var pressedColor = baseColor;
            pressedColor.a = Colors.Opacity7;
            cb.pressedColor = pressedColor;
            cb.selectedColor = baseColor;
            var disabledColor = baseColor;
            disabledColor.a = Colors.Opacity7;
            cb.disabledColor = disabledColor;
            cb.colorMultiplier = 1;

            return cb;

        }

        /// <summary>
        /// Tertiary mimics the functionality of Secondary for this button type,
        /// however would have several differences in color for icon buttons.
        /// </summary>
        /// <param name="scheme"></param>
        /// <returns></returns>
        public static ColorBlock GetTertiaryTextButtonColor(SchemeType scheme)
        {
            var cb = new ColorBlock();
            var baseColor = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
            baseColor.a = Colors.Opacity6;
            cb.normalColor = baseColor;
            var highlightColor = baseColor;
            highlightColor.a = Colors.Opacity5;
            cb.highlightedColor = highlightColor;
            var pressedColor = baseColor;
            pressedColor.a = Colors.Opacity7;
            cb.pressedColor = pressedColor;
            // The only difference from the secondary builder: selected takes the pressed color
            // instead of the normal one.
            cb.selectedColor = cb.pressedColor;
            var disabledColor = baseColor;
            disabledColor.a = Colors.Opacity7;
            cb.disabledColor = disabledColor;
            cb.colorMultiplier = 1;

            return cb;

        }

        public static ColorBlock GetPrimaryIconButtonColor(SchemeType scheme)
        {
            // Primary and secondary icon buttons reuse the text-button palettes unchanged.
            return GetPrimaryTextButtonColor(scheme);
        }

        public static ColorBlock GetSecondaryIconButtonColor(SchemeType scheme)
        {
            return GetSecondaryTextButtonColor(scheme);
        }

        public static ColorBlock GetTertiaryIconButtonColor(SchemeType scheme)
        {
            // Same structure as the text tertiary builder with other opacities: Opacity3 for
            // normal and pressed, Opacity2 for highlighted and Opacity5 for disabled. Pressed
            // therefore matches normal.
            var cb = new ColorBlock();
            var baseColor = ((scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark);
            baseColor.a = Colors.Opacity3;
            cb.normalColor = baseColor;
            var highlightColor = baseColor;
            highlightColor.a = Colors.Opacity2;
            cb.highlightedColor = highlightColor;
            var pressedColor = baseColor;
            pressedColor.a = Colors.Opacity3;
            cb.pressedColor = pressedColor;
            cb.selectedColor = cb.pressedColor;
            var disabledColor = baseColor;
            disabledColor.a = Colors.Opacity5;
            cb.disabledColor = disabledColor;
            cb.colorMultiplier = 1;
            return cb;

        }
        #endregion
        public void OnPointerDown(PointerEventData eventData)
        {
            // Only marks the press; Update does the timing.
            _holdingDown = true;
        }

        /// <summary>
        /// Unscaled time keeps holds working when Time.timeScale is 0. For example, with a 1 second
        /// threshold and 0.25 s frames the total reaches 1.0 on frame four, which is not over the
        /// threshold, and fires at 1.25 on frame five.
        /// </summary>
        public void Update()
        {
            if (_holdingDown && !_holdActivated && _holdActivateTimeInSec > 0f)
            {
                _holdActivateAccumulateTime += Time.unscaledDeltaTime;
                if (_holdActivateAccumulateTime > _holdActivateTimeInSec)
                {
                    // OnClick runs before the flag is set, so this call passes its check and
                    // invokes _onClicked; only later clicks are consumed.
                    OnClick();
                    _holdActivated = true;
                }
            }
            else if (!_holdingDown)
            {
                // Once the press has ended, a hold flag that no click consumed is cleared, so it
                // cannot swallow a later click.
                _holdActivated = false;
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            _holdingDown = false;
            // Resets the timer so each press starts from zero; _holdActivated is left for OnClick
            // or Update to clear.
            _holdActivateAccumulateTime = 0;
        }
    }
}
