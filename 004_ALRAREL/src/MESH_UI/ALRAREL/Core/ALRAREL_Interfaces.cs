/*
 * Public contracts for the UI components. Every interface here except the access bar extends
 * I_ALRAREL_Element, the shared lifecycle, scheme, font, tooltip and pointer-listener surface that
 * ALRAREL drives when it applies a scheme. The specialised interfaces add their own state.
 * Buttons, icons and link cards take click listeners. Inputs, dropdowns and grid selects take
 * value listeners, often with an ignoreListeners flag on their setters. Containers hold typed
 * child lists, and cards and modals add title, header icon, content and footer slots. Nested enums
 * and data types of the implementing classes appear in the signatures.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Not an I_ALRAREL_Element. It hands out its global-functions container, tab bar and user
    /// identifier as separate interfaces, and it can show or hide the latter two.
    /// </summary>
    public interface I_ALRAREL_AccessBar
    {
        void SetAppIdentifier(string label);
        string GetAppIdentifier();
        
        void ShowTabBar(bool show);
        bool IsTabBarShown();

        void ShowUserIdentifier(bool show);
        bool IsUserIdentifierShown();

        I_ALRAREL_GlobalFunctionsContainer GetGlobalFunctionsContainer();
        I_ALRAREL_TabBar                   GetTabBar();
        I_ALRAREL_UserIdentifier           GetUserIdentifier();
    }

    public interface I_ALRAREL_Background : I_ALRAREL_Element
    {
        BackgroundType GetBackgroundType();
    }

    public interface I_ALRAREL_Badge : I_ALRAREL_Element
    {
        void             SetBadgeType(ALRAREL_Badge.Type        type);
        ALRAREL_Badge.Type  GetBadgeType();

        void SetCounter(int counter);
        int  GetCounter();

        void SetMaxCounterText(int maxCounter);
        int  GetMaxCounterText();
        void EnableMaxCounterPostfix(bool show);

        void                 SetSize(ALRAREL_Badge.BadgeSize size);
        ALRAREL_Badge.BadgeSize GetSize();
    }

    public interface I_ALRAREL_Button : I_ALRAREL_Element
    {
        void Click();
        void AddListener(UnityAction action);
        void RemoveListener(UnityAction action);

        void SetText(string text);
        void SetIcon(Sprite iconSprite);
        void SetColorType(ColorType type);
        void SetButtonType(ButtonType type);
        void SetDisabled(bool disabled);
    }

    /// <summary>
    /// Card contract that the image, link and modal variants all extend. SetContent takes either
    /// one element or a list, and the content and footer slots are I_ALRAREL_ElementContainer
    /// instances.
    /// </summary>
    public interface I_ALRAREL_Card : I_ALRAREL_Element
    {
        void SetTitle(string title);
        string GetTitle();

        void ShowFunctionsSlot(bool show);
        void ShowHeaderIcon(bool    show);
        void ShowFooter(bool        show);

        void   SetHeaderIcon(Sprite sprite);
        Sprite GetHeaderIcon();

        bool IsFunctionsSlotShown();
        bool IsHeaderIconShown();
        bool IsFooterShown();

        void SetContent(List<I_ALRAREL_Element> content);
        void SetContent(I_ALRAREL_Element       content);


        I_ALRAREL_GlobalFunctionsContainer GetGlobalFunctionsContainer();
        I_ALRAREL_ElementContainer         GetContentContainer();
        I_ALRAREL_ElementContainer         GetFooterContainer();
    }

    /// <summary>
    /// Listing I_ALRAREL_Element beside I_ALRAREL_Card adds no members, since the card interface
    /// already extends it.
    /// </summary>
    public interface I_ALRAREL_CardWithImage : I_ALRAREL_Card, I_ALRAREL_Element
    {
        void SetImage(Sprite sprite);
        Sprite GetImage();

        void SetImageFallbackIcon(Sprite sprite);
        Sprite GetImageFallbackIcon();

        void ShowImageFallbackIcon(bool show);
        bool IsFallbackIconShown();

        void PreserveAspectRatio(bool preserveAspectRatio);
        bool IsAspectRatioPreserved();
    }

    /// <summary>
    /// Combines the card surface with the click and disabled members also found on I_ALRAREL_Icon,
    /// plus a nested CardType.
    /// </summary>
    public interface I_ALRAREL_CardWithLink : I_ALRAREL_Card, I_ALRAREL_Element
    {
        void SetIsButton(bool    isButton);
        bool GetIsButton();
        
        void SetDisabled(bool interactabel);
        bool IsDisabled();

        void SetIconSprite(Sprite sprite);

        Sprite GetIconSprite();

        void Click();
        void AddListener(UnityAction action);
        void RemoveListener(UnityAction action);

        void                           SetCardType(ALRAREL_CardWithLink.CardType cardType);
        ALRAREL_CardWithLink.CardType GetCardType();
    }

    /// <summary>
    /// Besides checked state it has indeterminate and neutral setters. SetChecked takes an
    /// ignoreListeners flag that defaults to false, like the table row's SetChecked.
    /// </summary>
    public interface I_ALRAREL_Checkbox : I_ALRAREL_Element
    {
        bool IsChecked();
        void SetLabel(string label);
        void SetChecked(bool value, bool ignoreListeners = false);
        void SetIndeterminate(bool indeterminate);
        void SetNeutral(bool       neutral);
        void SetDisabled(bool      disabled);
        void AddListenerOnToggle(UnityAction<bool> action);
    }

    public interface I_ALRAREL_Container<I> : I_ALRAREL_Element
    {
        void AddElement(I                  icon);
        void SetElements(List<I>           icons);
    }

    public interface I_ALRAREL_Divider : I_ALRAREL_Element
    {
        void                SetSpacing(ALRAREL_Divider.Spacing spacing);
        ALRAREL_Divider.Spacing GetSpacing();
    }

    public interface I_ALRAREL_Dropdown : I_ALRAREL_Element
    {
        void SetTitle(string title);

        List<string> GetOptions();
        /// <summary>
        /// Options come either as plain strings or as string and sprite tuples; setIndex is
        /// nullable and defaults to null.
        /// </summary>
        void         SetOptions(List<string> options, int? setIndex = null, bool ignoreListeners = false);
        void         SetOptions(List<System.Tuple<string, Sprite>> options, int? setIndex = null, bool ignoreListeners = false);
        void         ClearOptions();
        void         SetCurrent(int index, bool                   ignoreListeners = false);
        void         SetCurrent(string option, bool               ignoreListeners = false);
        void         SetToEmpty();

        void AddListenerOnChange(UnityAction<ALRAREL_Dropdown.DropdownElement>           action);
        void RemoveListenerOnChange(UnityAction<ALRAREL_Dropdown.DropdownElement>        action);
        
        void AddListenerOnPointerEnterItem(UnityAction<ALRAREL_Dropdown.DropdownElement>    action);
        void RemoveAllListenersOnPointerEnterItem();

        void AddListenerOnPointerExitItem(UnityAction<ALRAREL_Dropdown.DropdownElement>     action);
        void RemoveAllListenersOnPointerExitItem();

        void SetDisabled(bool  disabled);
        void SetCondensed(bool condensed);
        void SetReadonly(bool  readOnly);
        void SetMinimumWidth(int minWidth);

        bool IsDisabled();

        int    GetValue();
        string GetStringValue();
        
        /// <summary>
        /// The comparison defaults to InvariantCultureIgnoreCase, under which "Apple" and "apple"
        /// compare equal. GridSelect.HasOptionWithString uses the same default.
        /// </summary>
        bool ContainsValue(string inputValue, System.StringComparison comparison = System.StringComparison.InvariantCultureIgnoreCase);

        bool HasOptions();
    }

    /// <summary>
    /// Shared base interface. ALRAREL calls Enable(true) on elements it finds in edit mode, and
    /// calls SetFonts and then SetColors with the current scheme whenever a scheme is applied.
    /// Awake, Start and OnDestroy match Unity message names, so on a MonoBehaviour the engine also
    /// calls them.
    /// </summary>
    public interface I_ALRAREL_Element
    {
        void Awake();
        void Enable(bool enable);
        void Start();
        void SetupUI();
        void InitializeUI();
        void OnDestroy();
        void SetColors(SchemeType scheme);
        void SetFonts();
        void SetActive(bool active);
        GameObject GetGameObject();
        Transform GetTransform();
        bool IsActive();
        void SetToolTipInfo(ALRAREL_ToolTip.Info info);
        /// <summary>
        /// Tooltip shortcut: title defaults to empty, sprite to null and position to BOTTOM, and
        /// delay is a nullable bool that defaults to null.
        /// </summary>
        void SetToolTip(string text, string title = "", Sprite sprite = null, ALRAREL_ToolTip.Position position = ALRAREL_ToolTip.Position.BOTTOM, bool? delay = null);
        void AddListenerToPointerEnter(UnityAction actionEnter);
        void AddListenerToPointerExit(UnityAction  actionExit);
        
        void RemoveAllListeners();
    }

    public interface I_ALRAREL_ElementContainer : I_ALRAREL_Container<I_ALRAREL_Element>,  I_ALRAREL_Element
    {
        /// <summary>
        /// Typed read of the content, with T restricted to I_ALRAREL_Element subtypes.
        /// </summary>
        List<T> GetContent<T>() where T : I_ALRAREL_Element;
    }

    /// <summary>
    /// Icon container with a visibility toggle, an icon size setting and direct access to its
    /// HorizontalLayoutGroup.
    /// </summary>
    public interface I_ALRAREL_GlobalFunctionsContainer : I_ALRAREL_Container<I_ALRAREL_Icon>, I_ALRAREL_Element
    {
        void ShowGlobalFunctions(bool show);
        bool IsGlobalFunctionsShown();

        void SetIconSize(ALRAREL_Icon.IconSize iconSize);

        ALRAREL_Icon.IconSize GetIconSize();
        HorizontalLayoutGroup GetLayoutGroup();
    }

    /// <summary>
    /// Selection can be set by index or by option string, and change and click listeners receive
    /// both an int and a string. Item hover listeners receive a string and a sprite.
    /// </summary>
    public interface I_ALRAREL_GridSelect : I_ALRAREL_Element
    {
        bool HasOptionWithString(string option, System.StringComparison comparer = System.StringComparison.InvariantCultureIgnoreCase);

        int    GetCurrentIndex();
        string GetCurrentString();
        void   SetSelected(int    index, bool  ignoreListeners = false);
        void   SetSelected(string option, bool ignoreListeners = false);
        void   SetPreserveAspectOfIcons(bool   preserveAspect);
        void   Deselect();

        void CreateIconList(List<ALRAREL_GridSelect.IconData> iconDataList);

        void AddListenerOnChanged(UnityAction<int, string> action);
        void AddListenerOnClicked(UnityAction<int, string> action);
        
        void AddListenerOnItemPointerEnter(UnityAction<string, Sprite> action);
        void AddListenerOnItemPointerExit(UnityAction<string, Sprite>  action);
    }

    /// <summary>
    /// Icons can act as buttons through SetIsButton, Click and the listener methods. They also
    /// carry a badge through the notification count, type and visibility members, which use
    /// ALRAREL_Badge.Type.
    /// </summary>
    public interface I_ALRAREL_Icon : I_ALRAREL_Element
    {
        void SetIsButton(bool isButton);
        bool GetIsButton();
        
        void SetDisabled(bool interactabel);
        bool IsDisabled();

        void SetIconSprite(Sprite sprite);
        Sprite GetIconSprite();
        
        void                   SetIconSize(ALRAREL_Icon.IconSize size);
        ALRAREL_Icon.IconSize GetIconSize();

        int GetIconSizeInPixels();

        void SetNotificationCount(int counter);
        int  GetNotificationCount();

        void              SetNotificationType(ALRAREL_Badge.Type   badgeType);
        ALRAREL_Badge.Type   GetNotificationType();
        void              ShowNotification(bool                 show);

        void Click();
        void AddListener(UnityAction action);
        void RemoveListener(UnityAction action);
        
    }

    public interface I_ALRAREL_InputField : I_ALRAREL_Element
    {
        string  GetInput();
        string  GetName();
        string  GetPlaceholder();
        
        Color                         GetCustomLineColor();
        ALRAREL_InputField.OutlineColor GetLineColor();

        void SetName(string                            text);
        /// <summary>
        /// SetInput has two optional flags, ignoreListeners and submit, both false by default.
        /// AddListener and AddListenerOnEndEdit take string callbacks.
        /// </summary>
        void SetInput(string                           text,  bool  ignoreListeners = false, bool submit = false);
        void SetPlaceholder(string                     text);
        void SetUnit(string                            unit);
        void SetDisabled(bool                          disabled);
        void SetReadonly(bool                          readOnly);
        void SetCondensed(bool                         condensed);
        void SetMultiline(bool                         multiline);
        void SetCustomLineColor(Color                  color);
        void SetOverrideHeight(int                     height);
        void SetMaxCharacters(int                      maxCharacters);
        void SetLineColor(ALRAREL_InputField.OutlineColor color);
        void SetShowClearButton(bool                   show);

        void ClearInput();


        void AddListener(UnityAction<string>             action);
        void AddListenerOnEndEdit(UnityAction<string>    action);
        void AddListenerOnScroll(UnityAction<PointerEventData> action);

        bool IsFocused();
        void SetFocused(bool focused);
    }

    /// <summary>
    /// A modal is a card with an icon type and closed listeners; unlike AddListenerOnClosed, the
    /// removal method takes no argument.
    /// </summary>
    public interface I_ALRAREL_Modal : I_ALRAREL_Card, I_ALRAREL_Element
    {
        void SetIconType(ALRAREL_Modal.IconType iconType);
        ALRAREL_Modal.IconType GetIconType();

        void AddListenerOnClosed(UnityAction action);
        void RemoveAllListenerOnClosed();
    }
}
