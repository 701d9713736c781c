using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Simple element to display icons with different properties.
    /// </summary>
    public class ALRAREL_Icon : ALRAREL_Element, I_ALRAREL_Icon
    {
        /// <summary>
        /// Different icon sizes defined in pixels
        /// </summary>
        public enum IconSize { XS, S, M, L, XL }

        private const int MAX_NOTIFICATION_COUNT = 99; /// Maximal allowed notification countercount

        /// <summary>
        /// Sets whether the element has button functionality.
        /// </summary>
        [SerializeField]
        internal bool _isButton = false;

        /// <summary>
        /// Sets whether the button functionality should be deactivated.
        /// </summary>
        [SerializeField]
        internal bool _isDisabled = true;

        /// <summary>
        /// The icon sprite.
        /// </summary>
        [SerializeField]
        internal Sprite _iconSprite = null;

        /// <summary>
        /// List of different icon sizes.
        /// </summary>
        [SerializeField]
        internal IconSize _iconSize = IconSize.M;

        /// <summary>
        /// Boolean to turn notification counter on or off.
        /// </summary>
        [SerializeField]
        internal bool _isNotificationShown = false;

        /// <summary>
        /// Value of the notification counter to show.
        /// </summary>
        [SerializeField]
        internal int _notificationCounter = 0;

        /// <summary>
        /// Type of the notification badge.
        /// </summary>
        [SerializeField]
        internal ALRAREL_Badge.Type _notificationType = ALRAREL_Badge.Type.DEFAULT;

        /// <summary>
        /// List of all action listeners that are called when a click happens.
        /// </summary>
        [SerializeField]
        internal UnityEvent _onClicked = null;

        /// <summary>
        /// Reference to the corresponding badge element.
        /// </summary>
        internal I_ALRAREL_Badge _badge = null;

        /// <summary>
        /// Reference to the corresponding button UI class.
        /// </summary>
        internal Button _button = null;

        /// <summary>
        /// References to the corresponding icon image UI class.
        /// </summary>
        internal Image _icon = null;

        /// <summary>
        /// Reference to own rect transfrom.
        /// </summary>
        private RectTransform _ownRectTransform = null;

        /// <summary>
        /// Reference to mouse cursor field script.
        /// </summary>
        private ALRAREL_MouseCursorField _mouseCursorField = null;

        /// <summary>
        /// List of icon sizes and corresponding pixel values.
        /// </summary>
        internal Dictionary<IconSize, int> _iconSizePixelDictionary = new Dictionary<IconSize, int>()
        {
            { IconSize.XS, 16 }, { IconSize.S, 24 }, { IconSize.M, 32 }, { IconSize.L, 48 }, { IconSize.XL, 64 }
        };

        /// <summary>
        /// Sets up the element, setup is independent of the instance type.
        /// </summary>
        public override void SetupUI()
        {
            // Get badge element
            _badge = GetComponentInChildren<I_ALRAREL_Badge>(true);

            // Get button
            _button = GetComponent<Button>();
            _icon = GetComponent<Image>(); // Get image object

            _ownRectTransform = GetComponent<RectTransform>(); // Get own rect transform
            _mouseCursorField = GetComponent<ALRAREL_MouseCursorField>(); // Get mouse cursor field

            // Call setup function of notification count
            _badge.SetupUI();
            _badge.EnableMaxCounterPostfix(false);
            // The cap is passed to the badge only; _notificationCounter is stored unclamped, so
            // GetNotificationCount can return more than 99.
            _badge.SetMaxCounterText(MAX_NOTIFICATION_COUNT);

            // Initialize action variable
            if (_onClicked == null) _onClicked = new UnityEvent();

            // Add button click action
            _button.onClick.RemoveAllListeners();
            // Clearing first keeps a repeated SetupUI from registering OnClick twice, which would
            // invoke _onClicked twice per click.
            _button.onClick.AddListener(() => OnClick());
        }

        /// <summary>
        /// Initializes the UI element, initialization depends on the instance type.
        /// </summary>
        public override void InitializeUI()
        {
            // Set icon and badge parameters
            SetIconSize(_iconSize);
            SetIconSprite(_iconSprite);
            SetDisabled(_isDisabled);
            // SetDisabled and SetIsButton both set the cursor field to !_isDisabled && _isButton,
            // so their order here does not change the final state.
            SetIsButton(_isButton);
            SetNotificationCount(_notificationCounter);
            SetNotificationType(_notificationType);
            ShowNotification(_isNotificationShown);

            // Force rebuild layout
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Sets the colors of the element.
        /// </summary>
        /// <param name="scheme">The colors scheme.</param>
        public override void SetColors(SchemeType scheme)
        {
            // Button icons carry the scheme color in the ColorBlock; non-button icons color the
            // image directly.
            if (_button != null && _icon != null && _isButton)
            {
                // Get current scheme setting
                ColorBlock colorBlock = new ColorBlock();
                Color color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                // A single scheme color is used for every state; only the alpha differs: Opacity3
                // for normal, pressed and selected, Opacity2 for highlighted and Opacity5 for
                // disabled.
                color.a = Colors.Opacity3;
                colorBlock.normalColor = color;
                colorBlock.pressedColor = color;
                colorBlock.selectedColor = color;

                color.a = Colors.Opacity2;
                colorBlock.highlightedColor = color;
                color.a = Colors.Opacity5;
                colorBlock.disabledColor = color;

                colorBlock.colorMultiplier = 1f;
                colorBlock.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

                // Force white color
                _icon.color = Color.white;

                // Assign colors to button
                _button.colors = colorBlock;
            }
            else if (_icon != null && !_isButton)
            {
                Color color = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
                // Without a Button, the disabled state shows only through alpha, taken from
                // _isDisabled at the time SetColors runs.
                color.a = !_isDisabled ? Colors.Opacity2 : Colors.Opacity5;
                _icon.color = color;
            }
        }

        /// <summary>
        /// Method to check if button is disabled.
        /// </summary>
        /// <returns>Returns true if button is disabled.</returns>
        public bool IsDisabled()
        {
            return _isDisabled;
        }

        /// <summary>
        /// Method to get the icon sprite.
        /// </summary>
        /// <returns>Returns the sprite of the icon.</returns>
        public Sprite GetIconSprite()
        {
            return _iconSprite;
        }

        /// <summary>
        /// Method to set icon sprite.
        /// </summary>
        /// <param name="sprite">The icon sprite to be set.</param>
        public void SetIconSprite(Sprite sprite)
        {
            Ensure.ArgumentNotNull(sprite, "sprite");
            _iconSprite = sprite;
            if (_icon != null) _icon.sprite = _iconSprite;
        }

        /// <summary>
        /// Method to disable entire functionality of the icon.
        /// Disables the button functionality and changes the icon to disabled colors, where applicable.
        /// </summary>
        /// <param name="disabled">Boolean to enable or disable the icon.</param>
        public void SetDisabled(bool disabled)
        {
            _isDisabled = disabled;

            if (_button != null)
            {
                _button.interactable = !_isDisabled;
                _mouseCursorField.enabled = !_isDisabled && _isButton;
            }
        }

        /// <summary>
        /// Method to set icon size.
        /// </summary>
        /// <param name="size">The size of the icon.</param>
        public void SetIconSize(IconSize size)
        {
            _iconSize = size;
            // Without the cached components only the size is stored; InitializeUI applies it
            // later.
            if (_ownRectTransform != null && _badge != null)
            {
                // The icon is square, e.g. M gives 32 by 32. An enum value outside the five
                // entries throws a KeyNotFoundException.
                _ownRectTransform.SetWidth(_iconSizePixelDictionary[_iconSize]);
                _ownRectTransform.SetHeight(_iconSizePixelDictionary[_iconSize]);

                // If icon size is XL, then badge size is L
                if (_iconSize == IconSize.XL)
                {
                    _badge.SetSize(ALRAREL_Badge.BadgeSize.L);
                }
                else
                {
                    _badge.SetSize(ALRAREL_Badge.BadgeSize.M);
                }
            }
        }

        /// <summary>
        /// Method to get the icon size.
        /// </summary>
        /// <returns>Returns the icon size as an enum.</returns>
        public IconSize GetIconSize()
        {
            return _iconSize;
        }

        /// <summary>
        /// Method to retrieve the icon size in pixels.
        /// </summary>
        /// <returns>Returns the width and height of the icon in pixels.</returns>
        public int GetIconSizeInPixels()
        {
            // Works before setup too: the default M returns 32.
            return _iconSizePixelDictionary[_iconSize];
        }

        /// <summary>
        /// Method to show or hide the notification badge.
        /// </summary>
        /// <param name="show">Boolean flag to turn the notification on or off.</param>
        public void ShowNotification(bool show)
        {
            _isNotificationShown = show;
            if (_badge != null) _badge.SetActive(_isNotificationShown);
        }

        /// <summary>
        /// Method to update counter value.
        /// </summary>
        /// <param name="counter">The new notification counter value.</param>
        public void SetNotificationCount(int counter)
        {
            _notificationCounter = counter;
            if (_badge != null) _badge.SetCounter(_notificationCounter);
        }

        /// <summary>
        /// Retrieves the current notification counter value.
        /// </summary>
        /// <returns>The current notification counter.</returns>
        public int GetNotificationCount()
        {
            return _notificationCounter;
        }

        /// <summary>
        /// Method to update notification type.
        /// </summary>
        /// <param name="badgeType">The new notification type.</param>
        public void SetNotificationType(ALRAREL_Badge.Type badgeType)
        {
            _notificationType = badgeType;
            if (_badge != null) _badge.SetBadgeType(_notificationType);
        }

        /// <summary>
        /// Method to get current notification type.
        /// </summary>
        /// <returns>Returns the notification type as an enum.</returns>
        public ALRAREL_Badge.Type GetNotificationType()
        {
            return _notificationType;
        }

        /// <summary>
        /// Method to set whether the icon should function as a button.
        /// </summary>
        /// <param name="isButton">Boolean flag to turn button functionality on or off.</param>
        public void SetIsButton(bool isButton)
        {
            _isButton = isButton;
            if (_button != null)
            {
                _button.enabled = _isButton;
                _mouseCursorField.enabled = !_isDisabled && _isButton;
            }
        }

        /// <summary>
        /// Method to check if the button is active.
        /// </summary>
        /// <returns>Returns true if the icon acts as a button.</returns>
        public bool GetIsButton()
        {
            return _isButton;
        }

        /// <summary>
        /// Method to simulate the button click programatically.
        /// </summary>
        public void Click()
        {
            // Invoking onClick directly skips the Button's interactable check, so this guard is
            // what stops programmatic clicks on disabled or non-button icons.
            if (_isButton && _button != null && !_isDisabled)
            {
                _button.onClick.Invoke();
            }
            else
            {
                Debug.LogWarning($"Click was not fired on gameObject");
            }
        }

        /// <summary>
        /// Method to add given action as listener to the button click action.
        /// </summary>
        /// <param name="action">The given action to be added to the list of actions.</param>
        public void AddListener(UnityAction action)
        {
            // Listeners are stored in _onClicked rather than on the Button, so they survive the
            // RemoveAllListeners call in SetupUI and only fire when OnClick's checks pass.
            _onClicked.AddListener(action);
        }

        /// <summary>
        /// Method to remove the given action as listener from the button click action.
        /// </summary>
        /// <param name="action">The given action to be removed from the list of actions.</param>
        public void RemoveListener(UnityAction action)
        {
            _onClicked.RemoveListener(action);
        }

        /// <summary>
        /// Removes all action listeners of the click action and of the base element.
        /// </summary>
        public override void RemoveAllListeners()
        {
            // Only _onClicked is cleared; the Button's own listener that forwards to OnClick stays
            // in place.
            _onClicked.RemoveAllListeners();
            base.RemoveAllListeners();
        }

        /// <summary>
        /// Private method that invokes the added actions.
        /// </summary>
        private void OnClick()
        {
            // Checked again here because the Button's onClick can also be invoked from outside
            // Click.
            if (_isButton && _button != null && !_isDisabled)
            {
                _onClicked.Invoke();
            }
        }
    }
}
