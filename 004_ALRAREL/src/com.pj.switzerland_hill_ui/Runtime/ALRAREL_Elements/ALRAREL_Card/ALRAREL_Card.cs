using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_Card : ALRAREL_Element, I_ALRAREL_Card
    {
        [SerializeField]
        protected internal string _title = "Card Title";
        [SerializeField]
        protected internal Sprite _headerIconSprite;
        [SerializeField]
        protected internal bool _showFunctionsSlot = true;
        [SerializeField]
        protected internal bool _showFooter = true;
        [SerializeField]
        protected internal bool _showHeaderIcon = true;

        List<I_ALRAREL_Element> _contentElements = new(); // not displayed in inspector, as alignment and spacing is better done when sized directly on card

        protected internal I_ALRAREL_Text _titleText;
        protected internal Transform _headerContainer;
        protected internal I_ALRAREL_ElementContainer _contentContainer;
        protected internal I_ALRAREL_ElementContainer _footerContainer;
        protected internal I_ALRAREL_GlobalFunctionsContainer _functionsSlot;
        protected internal Image _headerIcon;

        /// <summary>
        /// Create UI composition independent of current property values. Get necessary component references.
        /// </summary>
        public override void SetupUI()
        {
            // Must run first, because the header lookups below read _headerContainer.
            SetContainerReferences();

            // Relies on fixed header child order: 0 icon, 1 title holder, 2 functions slot.
            // Reordering these children in the prefab breaks the references.
            _headerIcon = _headerContainer.GetChild(0).GetComponent<Image>();
            // Includes inactive children, so the title is still found while its object is hidden.
            _titleText = _headerContainer.GetChild(1).GetComponentInChildren<ALRAREL_Text>(true);
            _functionsSlot = _headerContainer.transform.GetChild(2).GetComponent<I_ALRAREL_GlobalFunctionsContainer>();
        }

        /// <summary>
        /// Apply UI property values, use from setter methods e.g. SetTitle(...). Independent of current UI composition (may be called repeatedly without problem).
        /// </summary>
        public override void InitializeUI()
        {
            // Icon size is set before the slot is re-initialized.
            _functionsSlot?.SetIconSize(ALRAREL_Icon.IconSize.S);
            if (_contentContainer != null)
            {
                // Elements are handed over first, so the re-initialize below lays out the current
                // list.
                _contentContainer.SetElements(_contentElements);
                _contentContainer.InitializeUI(); // re-initialize elements of content container (may be necessary to get correct sizing)
            }
            _footerContainer?.InitializeUI();
            _functionsSlot?.InitializeUI();

            // These setters also write the stored fields, which is why they work before SetupUI.
            // With null references they only keep the values until the next InitializeUI.
            SetTitle(_title);
            ShowFunctionsSlot(_showFunctionsSlot);
            ShowFooter(_showFooter);
            ShowHeaderIcon(_showHeaderIcon);

            // The sprite is applied even when the icon is hidden. The error is logged only when
            // showing is requested without a sprite.
            if (_headerIconSprite != null)
            {
                SetHeaderIcon(_headerIconSprite);
            }
            else if (_showHeaderIcon && _headerIconSprite == null)
            {
                Debug.LogError("No header icon sprite given! Can't show header icon.");
            }

            // sometimes container does not resize correctly after an initialize (therefore ensure correct layout)
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Set pointer to relevant whole container(!) content (e.g. header), not actual individual elements (e.g. title text)
        /// </summary>
        protected virtual void SetContainerReferences()
        {
            _headerContainer = transform.GetChild(0);
            // Fixed four-level path to the content container. If no component sits there the
            // reference is null, and InitializeUI and SetContent skip content.
            _contentContainer = transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<I_ALRAREL_ElementContainer>();
            _footerContainer = transform.GetChild(2).GetComponent<I_ALRAREL_ElementContainer>();
        }

        /// <summary>
        /// Set title property
        /// </summary>
        public void SetTitle(string title)
        {
            Ensure.ArgumentNotNull(title, nameof(title));
            if (_titleText != null)
            {
                _titleText.SetText(title);
            }
            _title = title;
        }

        /// <summary>
        /// Get title property
        /// </summary>
        public string GetTitle()
        {
            // Callers never get null from this getter. A null _title yields an empty string plus a
            // warning.
            if (_title != null)
            {
                return _title;
            }
            Debug.LogWarning("_title is null. Empty string is returned.");
            return string.Empty;
        }

        /// <summary>
        /// Set whether footer is shown
        /// </summary>
        public virtual void ShowFooter(bool show)
        {
            if (_footerContainer != null)
            {
                _footerContainer.GetGameObject().SetActive(show);
            }
            _showFooter = show;
        }

        /// <summary>
        /// Set whether functions slot is shown
        /// </summary>
        public void ShowFunctionsSlot(bool show)
        {
            if (_functionsSlot != null)
            {
                _functionsSlot.GetGameObject().SetActive(show);
            }
            _showFunctionsSlot = show;
        }

        /// <summary>
        /// Set whether header icon is shown
        /// </summary>
        public void ShowHeaderIcon(bool show)
        {
            if (_headerIcon != null)
            {
                _headerIcon.gameObject.SetActive(show);
            }
            _showHeaderIcon = show;
        }

        /// <summary>
        /// Set header icon sprite
        /// </summary>
        public void SetHeaderIcon(Sprite sprite)
        {
            Ensure.ArgumentNotNull(sprite, nameof(sprite));
            _headerIconSprite = sprite;
            if (_headerIcon != null)
            {
                _headerIcon.sprite = sprite;
            }
        }

        /// <summary>
        /// Get header icon sprite
        /// </summary>
        public Sprite GetHeaderIcon() => _headerIconSprite;

        /// <summary>
        /// Get whether functions slot is shown
        /// </summary>
        public bool IsFunctionsSlotShown() => _showFunctionsSlot;

        /// <summary>
        /// Get whether header icon is shown
        /// </summary>
        public bool IsHeaderIconShown() => _showHeaderIcon;

        /// <summary>
        /// Get whether footer is shown
        /// </summary>
        public bool IsFooterShown() => _showFooter;

        /// <summary>
        /// Setter for content elements property
        /// </summary>
        public void SetContent(List<I_ALRAREL_Element> elements)
        {
            // The caller's list is stored by reference, so later edits to it change the card's
            // content list. The container only receives the list and is not re-initialized here.
            _contentElements = elements;
            if (_contentContainer != null)
            {
                _contentContainer.SetElements(_contentElements);
            }
        }

        /// <summary>
        /// Setter for content elements property (Sets content elements to list with one element)
        /// </summary>
        public void SetContent(I_ALRAREL_Element element)
        {
            // A new single-item list replaces the stored one, so a list passed earlier is no
            // longer referenced.
            _contentElements = new List<I_ALRAREL_Element>() { element };
            if (_contentContainer != null)
            {
                _contentContainer.SetElements(_contentElements);
            }
        }

        /// <summary>
        /// Get the container component of the function slot, use cast to type depending on use case
        /// </summary>
        public I_ALRAREL_GlobalFunctionsContainer GetGlobalFunctionsContainer() => _functionsSlot;

        /// <summary>
        /// Get the container component of content
        /// </summary>
        public I_ALRAREL_ElementContainer GetContentContainer() => _contentContainer;

        /// <summary>
        /// Get the container component of the footer
        /// </summary>
        public I_ALRAREL_ElementContainer GetFooterContainer() => _footerContainer;
    }
}
