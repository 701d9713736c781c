/*
 * A card that acts as a clickable link with an icon, a header and an optional footer, sized by one
 * of three card types. SetupUI caches children by fixed hierarchy positions and routes the Unity
 * Button's onClick to OnClick. OnClick invokes _onClicked only when the card is a button and is
 * not disabled. InitializeUI then applies the card type, the button flag and the disabled state.
 * The card type drives AdjustSize through a table of minimum and preferred sizes and footer
 * visibility. Button and disabled state decide the hover background and the cursor shown over the
 * card.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    public class ALRAREL_CardWithLink : ALRAREL_Card, I_ALRAREL_CardWithLink, IPointerEnterHandler, IPointerExitHandler
    {
        #region Fields
        [SerializeField] internal CardType _cardType;
        [SerializeField] private UnityEvent _onClicked;
        [SerializeField] internal bool _isButton = true;
        [SerializeField] internal bool _isDisabled;


        internal Button _button;
        internal I_ALRAREL_Icon _icon;
        internal I_ALRAREL_MouseCursorField _mouseCursorField;
        private I_ALRAREL_Divider _divider;
        private GameObject _footer;
        private ContentSizeFitter _cardContentSizeFitter;
        private LayoutElement _cardLayoutElement;
        private LayoutElement _iconLayoutElement;
        private VerticalLayoutGroup _iconHeaderContainerLayoutGroup;
        private RectTransform _cardRectTransform;
        private Image _hoverBackground;
        /// <summary>
        /// Arguments are min width, min height, preferred width, preferred height and show footer.
        /// Default cards are 112 wide by 116 high. Both home screen types are 288 square, and only
        /// HomeScreenAdditionInformation shows the footer.
        /// </summary>
        private Dictionary<CardType, CardTypeInfos> _cardTypeInfosDictionary = new Dictionary<CardType, CardTypeInfos>
        {
            { CardType.Default, new CardTypeInfos(112f, 116f, 112f, 116f, false) },
            { CardType.HomeScreen, new CardTypeInfos(288f, 288f, 288f, 288f, false) },
            { CardType.HomeScreenAdditionInformation, new CardTypeInfos(288f, 288f, 288f, 288f, true) }
        };
        #endregion
        #region Override Methods
        public override void SetupUI()
        {
            base.SetupUI();
            _button = GetComponent<Button>();
            // Icon, divider, footer, the icon's layout group and the hover background are all
            // found at fixed child paths; changing the prefab hierarchy breaks these lookups.
            _icon = transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<I_ALRAREL_Icon>();
            _mouseCursorField = GetComponent<I_ALRAREL_MouseCursorField>();
            _divider = transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<I_ALRAREL_Divider>();
            _footer = transform.GetChild(0).GetChild(1).gameObject;
            _cardRectTransform = GetComponent<RectTransform>();
            _cardContentSizeFitter = GetComponent<ContentSizeFitter>();
            _cardLayoutElement = GetComponent<LayoutElement>();
            // Relies on _icon from the lookup above, so the order of these lookups matters.
            _iconLayoutElement = _icon.GetGameObject().GetComponent<LayoutElement>();
            _iconHeaderContainerLayoutGroup = transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<VerticalLayoutGroup>();
            _hoverBackground = transform.GetChild(0).GetComponent<Image>();

            if (_onClicked == null)
            {
                _onClicked = new UnityEvent();
            }

            // Clearing first keeps a repeated SetupUI from stacking a second OnClick listener.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => { OnClick(); }); // add default callback
        }

        public override void InitializeUI()
        {
            base.InitializeUI();

            // SetCardType also shows or hides the footer through AdjustSize, and the next two
            // calls set the Button state and the cursor.
            SetCardType(_cardType);
            SetIsButton(_isButton);
            SetDisabled(_isDisabled);
        }

        public override void SetColors(SchemeType scheme)
        {
            // Hover background uses the scheme's UI5 color at Opacity7; the divider recolors
            // itself.
            if (_hoverBackground != null)
            {
                var bgColor = (scheme == SchemeType.LIGHT) ? Colors.UI5_Light : Colors.UI5_Dark;
                bgColor.a = Colors.Opacity7;
                _hoverBackground.color = bgColor;
            }

            if (_divider != null)
            {
                _divider.SetColors(scheme);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_hoverBackground != null)
            {
                // Leaving always hides the hover background, whatever the card's state.
                _hoverBackground.enabled = false;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The hover background appears only while the card is a button.
            if (_button != null && _isButton && _hoverBackground != null)
            {
                _hoverBackground.enabled = true;
            }
        }

        public override void ShowFooter(bool show)
        {
            base.ShowFooter(show);
            // Footer object and divider are shown or hidden together; both must already be cached
            // by SetupUI.
            _footer.SetActive(show);
            _divider.SetActive(show);
        }

        protected override void SetContainerReferences()
        {
            // Header sits beside the icon inside child 0. This card has no content container, and
            // the footer container is nested inside the footer object.
            _headerContainer = transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1);
            _contentContainer = null;
            _footerContainer = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<I_ALRAREL_ElementContainer>();
        }
        #endregion
        #region Functions

        /// <summary>
        /// Sets whether the card is button aka clickable
        /// </summary>
        /// <param name="isButton"></param>
        public void SetIsButton(bool isButton)
        {
            _isButton = isButton;
            if (_button != null)
            {
                // Turning the Button component off stops clicks entirely, while SetDisabled only
                // makes it non-interactable. Both refresh the cursor.
                _button.enabled = _isButton;
            }
            SetMouseCursorType();
        }

        public bool GetIsButton()
        {
            return _isButton;
        }

        public void Click()
        {
            // Fires through the Unity Button's onClick so the same gate in OnClick applies. A
            // warning is logged instead when the card can't be clicked.
            if (_isButton && _button != null && !_isDisabled)
            {
                _button.onClick.Invoke();
            }
            else
            {
                Debug.LogWarning("Click was not fired on gameObject");
            }
        }

        #region Listener Functions
        public void AddListener(UnityAction action)
        {
            // Ensure rejects a null action before it reaches _onClicked.
            Ensure.ArgumentNotNull(action, nameof(action));
            _onClicked.AddListener(action);
        }

        public void RemoveListener(UnityAction action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            _onClicked.RemoveListener(action);
        }

        /// <summary>
        /// Removes all listeners from the button
        /// </summary>
        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            // The internal OnClick listener on the Unity Button remains, so listeners added later
            // still fire.
            _onClicked.RemoveAllListeners();
        }

        private void OnClick()
        {
            // The state is checked again here because real pointer clicks reach OnClick without
            // going through Click.
            if (_isButton && _button != null && !_isDisabled)
            {
                _onClicked.Invoke();
            }
        }
        #endregion

        #region State Functions
        public void SetDisabled(bool disabled)
        {
            _isDisabled = disabled;
            if (_button != null)
            {
                // The Button becomes non-interactable, and the cursor below switches to the
                // default one.
                _button.interactable = !_isDisabled;
            }
            SetMouseCursorType();
        }

        public bool IsDisabled()
        {
            return _isDisabled;
        }
        #endregion

        #region Icon Functions
        /// <summary>
        /// Sets the sprite of the icon container
        /// </summary>
        /// <param name="sprite"></param>
        public void SetIconSprite(Sprite sprite)
        {
            // A null sprite is rejected before the icon is changed.
            Ensure.ArgumentNotNull(sprite, nameof(sprite));
            _icon.SetIconSprite(sprite);
        }

        public Sprite GetIconSprite()
        {
            return _icon.GetIconSprite();
        }
        #endregion

        #region CardType Functions
        public void SetCardType(CardType cardType)
        {
            _cardType = cardType;
            // The size is recalculated right away, so this needs SetupUI to have cached the icon,
            // layout elements and rect.
            AdjustSize();
        }

        public CardType GetCardType()
        {
            return _cardType;
        }

        #endregion

        #endregion

        #region Private Functions
        private void AdjustSize()
        {
            // Default cards get the small icon size and every other type the medium one. The
            // icon's layout element is then sized to that many pixels.
            var iconSize = (_cardType == CardType.Default) ? ALRAREL_Icon.IconSize.S : ALRAREL_Icon.IconSize.M;
            _icon.SetIconSize(iconSize);

            _iconLayoutElement.preferredWidth = _icon.GetIconSizeInPixels();
            _iconLayoutElement.preferredHeight = _icon.GetIconSizeInPixels();

            _cardLayoutElement.minWidth = _cardTypeInfosDictionary[_cardType]._minWidth;
            _cardLayoutElement.minHeight = _cardTypeInfosDictionary[_cardType]._minHeight;
            _cardLayoutElement.preferredWidth = _cardTypeInfosDictionary[_cardType]._preferredWidth;
            _cardLayoutElement.preferredHeight = _cardTypeInfosDictionary[_cardType]._preferredHeight;

            // The rect only grows to the minimum and never shrinks. For example, a 200×300 card
            // switched to HomeScreen becomes 288 wide and stays 300 high.
            if (_cardRectTransform.rect.width < _cardTypeInfosDictionary[_cardType]._minWidth)
            {
                _cardRectTransform.SetWidth(_cardTypeInfosDictionary[_cardType]._minWidth);
            }
            if (_cardRectTransform.rect.height < _cardTypeInfosDictionary[_cardType]._minHeight)
            {
                _cardRectTransform.SetHeight(_cardTypeInfosDictionary[_cardType]._minHeight);
            }

            // Default cards keep the size set above, while home screen cards let the
            // ContentSizeFitter resize them to their preferred size in both directions.
            _cardContentSizeFitter.verticalFit = (_cardType == CardType.Default) ? ContentSizeFitter.FitMode.Unconstrained : ContentSizeFitter.FitMode.PreferredSize;
            _cardContentSizeFitter.horizontalFit = (_cardType == CardType.Default) ? ContentSizeFitter.FitMode.Unconstrained : ContentSizeFitter.FitMode.PreferredSize;
            // Spacing between icon and header is 8 for Default cards and 16 otherwise.
            _iconHeaderContainerLayoutGroup.spacing = (_cardType == CardType.Default) ? 8 : 16;

            ShowFooter(_cardTypeInfosDictionary[_cardType]._showFooter);
        }

        private void SetMouseCursorType()
        {
            if (_mouseCursorField != null)
            {
                // Shows the hand cursor only when the card is clickable, meaning it is a button
                // and is not disabled.
                if (_isDisabled || !_isButton)
                {
                    _mouseCursorField.SetCursorType(ALRAREL_MouseCursor.CursorType.DEFAULT);
                }
                else
                {
                    _mouseCursorField.SetCursorType(ALRAREL_MouseCursor.CursorType.HAND);
                }
            }
        }
        #endregion

        #region Structs, Class, Enums
        /// <summary>
        /// Contains information on the minimum and preferred sizes of the card.
        /// Also contains a boolean to determine whether the footer would be shown when the instance of the card would have the info-type.
        /// </summary>
        public struct CardTypeInfos
        {
            public float _minWidth;
            public float _minHeight;
            public float _preferredWidth;
            public float _preferredHeight;
            public bool _showFooter;

            public CardTypeInfos(float minWidth, float minHeight, float preferredWidth, float preferredHeight, bool showFooter)
            {
                _minWidth = minWidth;
                _minHeight = minHeight;
                _preferredWidth = preferredWidth;
                _preferredHeight = preferredHeight;
                _showFooter = showFooter;
            }
        }

        /// <summary>
        /// Each value is a key into _cardTypeInfosDictionary, so a new value needs a table entry or
        /// AdjustSize throws KeyNotFoundException.
        /// </summary>
        public enum CardType
        {
            Default,
            HomeScreen,
            HomeScreenAdditionInformation
        }
        #endregion
    }
}
