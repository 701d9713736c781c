/*
 * A Unity UI badge that shows a small dot, a numbered pill or a status icon, and resizes its
 * layout to match. SetupUI loads one sprite pair per type from Resources and caches the child
 * text, the first child's Image and LayoutElement, and the badge's own RectTransform and
 * LayoutElement; until it runs, the null checks turn the visual updates into no-ops. InitializeUI
 * then replays the serialized counter, type and colour. The type, counter and size setters all end
 * in ChangeIconSize, which reads the per-size pixel table and refreshes the font size.
 */
using System.Collections.Generic;

namespace ALRAREL
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ALRAREL_Badge : ALRAREL_Element, I_ALRAREL_Badge
    {
        /// <summary>
        /// Caps both the inspector range and SetMaxCounterText; a value outside 0 to 999 is
        /// replaced by 999.
        /// </summary>
        internal const int MAX_COUNTER = 999;
        [SerializeField] internal Type _type;
        [SerializeField] internal BadgeSize _size;
        /// <summary>
        /// Any negative value means no counter: the text is empty and hidden, and a DEFAULT badge
        /// shrinks to its small dot size.
        /// </summary>
        [SerializeField] internal int _counter = -1;
        [SerializeField, Range(0, MAX_COUNTER)] internal int _maxCounterText = MAX_COUNTER;
        [SerializeField] private bool _showMaxCounterPostfix = true;
        internal I_ALRAREL_Text _counterText;
        internal Image _icon;
        /// <summary>
        /// Recomputed by SetColors: it follows the scheme for DEFAULT and is white for the status
        /// types.
        /// </summary>
        internal Color _iconColor = Color.white;
        private LayoutElement _iconLayoutElement;
        private LayoutElement _badgeLayoutElement;
        private RectTransform _badgeRectTransform;
        
        /// <summary>
        /// Holds one sprite for the M size and one for the L size, picked in ChangeIcon by the
        /// current _size.
        /// </summary>
        internal struct SpriteSizeContainer
        {
            public Sprite _sizeM;
            public Sprite _sizeL;

            public SpriteSizeContainer(Sprite sizeM, Sprite sizeL)
            {
                _sizeM = sizeM;
                _sizeL = sizeL;
            }
        }
        
        /// <summary>
        /// Sizes are in pixels. The full size sets the badge height and the icon size, the small
        /// size is the DEFAULT dot with no counter, and the last value is the counter's font size.
        /// </summary>
        internal struct BadgeSizeInfo
        {
            public int _backgroundFullSize;
            public int _backgroundSmallSize;
            public int _fontSize;
        
            public BadgeSizeInfo(int backgroundFullSize, int backgroundSmallSize, int fontSize)
            {
                _backgroundFullSize = backgroundFullSize;
                _backgroundSmallSize = backgroundSmallSize;
                _fontSize = fontSize;
            }
        }

        internal Dictionary<Type, SpriteSizeContainer> _iconSpriteDictionary = new Dictionary<Type, SpriteSizeContainer>();
        
        /// <summary>
        /// For example, L gives a badge 24 high and 48 wide, a 12 px dot and 16 px text.
        /// </summary>
        internal Dictionary<BadgeSize, BadgeSizeInfo> _badgeSizePixelSize = new Dictionary<BadgeSize, BadgeSizeInfo>
        {
            {BadgeSize.M, new BadgeSizeInfo(16, 8, 10)},
            {BadgeSize.L, new BadgeSizeInfo(24, 12, 16)}
        };

        public enum Type
        {
            DEFAULT,
            SUCCESS,
            WARNING,
            ERROR
        }

        public enum BadgeSize
        {
            M,
            L
        }

        public override void SetupUI()
        {
            // DEFAULT has a separate sprite for each size, while each status type uses the same 64
            // px icon for both sizes.
            _iconSpriteDictionary[Type.DEFAULT] = new SpriteSizeContainer(Resources.Load<Sprite>("SVG/Badge"), Resources.Load<Sprite>("SVG/Badge_24x24"));
            _iconSpriteDictionary[Type.SUCCESS] = new SpriteSizeContainer(Resources.Load<Sprite>("Icons/Success_64x64px_96dpi"), Resources.Load<Sprite>("Icons/Success_64x64px_96dpi"));
            _iconSpriteDictionary[Type.WARNING] = new SpriteSizeContainer(Resources.Load<Sprite>("Icons/Warning_W_64x64px_96dpi"), Resources.Load<Sprite>("Icons/Warning_W_64x64px_96dpi"));
            _iconSpriteDictionary[Type.ERROR] = new SpriteSizeContainer(Resources.Load<Sprite>("Icons/Error_64x64px_96dpi"), Resources.Load<Sprite>("Icons/Error_64x64px_96dpi"));
            
            Ensure.ArgumentNotNull(_iconSpriteDictionary[Type.DEFAULT], "DEFAULT");
            Ensure.ArgumentNotNull(_iconSpriteDictionary[Type.SUCCESS], "SUCCESS");
            Ensure.ArgumentNotNull(_iconSpriteDictionary[Type.WARNING], "WARNING");
            Ensure.ArgumentNotNull(_iconSpriteDictionary[Type.ERROR], "ERROR");
            
            // includeInactive lets the text be found even after ToggleCounterText has hidden it.
            _counterText = GetComponentInChildren<ALRAREL_Text>(includeInactive: true);
            _icon = transform.GetChild(0).GetComponent<Image>();
            _badgeRectTransform = GetComponent<RectTransform>();
            _badgeLayoutElement = transform.GetComponent<LayoutElement>();
            _iconLayoutElement = transform.GetChild(0).GetComponent<LayoutElement>();

            _counterText.SetupUI();
        }

        public override void InitializeUI()
        {
            // SetCounter sets the text and layout first, then SetBadgeType applies the colour,
            // sprite, font and visibility for that counter.
            SetCounter(_counter);
            SetBadgeType(_type);
            UpdateIconColor(_iconColor);
        }

        public override void SetColors(SchemeType scheme)
        {
            base.SetColors(scheme);
            
            if (_type == Type.DEFAULT)
            {
                _iconColor = scheme == SchemeType.LIGHT ? Colors.UI0_Light : Colors.UI0_Dark;
            }
            else
            {
                _iconColor = Color.white;
            }

            UpdateIconColor(_iconColor);
        }

        private void UpdateIconColor(Color color)
        {
            if (_icon != null)
            {
                _icon.color = color;    
            }
        }
        
        public void SetBadgeType(Type type)
        {
            _type = type;
            // Falls back to the DARK scheme when no ALRAREL instance exists. SetColors runs before
            // ChangeIcon, so the new sprite is drawn with the updated tint.
            SetColors(ALRAREL._instance != null ? ALRAREL._instance.GetScheme() : SchemeType.DARK);
            ChangeIcon(_type);
            ToggleCounterText();
        }

        public Type GetBadgeType()
        {
            return _type;
        }

        public void SetCounter(int counter)
        {
            _counter = counter;
            SetCounterText(_counter);
            ChangeIconSize(_type);
            ToggleCounterText();
        }

        public int GetCounter()
        {
            return _counter;
        }

        public void SetMaxCounterText(int maxCounter)
        {
            // An out-of-range value is not clamped to the nearer bound: both 1500 and -5 become
            // 999. The text is then redrawn with the new cap.
            if (maxCounter <= MAX_COUNTER && maxCounter >= 0)
            {
                _maxCounterText = maxCounter;
            }
            else
            {
                _maxCounterText = MAX_COUNTER;
            }

            SetCounterText(_counter);
        }

        public int GetMaxCounterText()
        {
            return _maxCounterText;
        }

        public void EnableMaxCounterPostfix(bool show)
        {
            // Only stores the flag; the text changes on the next SetCounter or SetMaxCounterText
            // call.
            _showMaxCounterPostfix = show;
        }
        
        public void SetSize(BadgeSize size)
        {
            Ensure.ArgumentNotNull(size, "size");
            _size = size;
            // This updates the layout and the font but not the sprite, which keeps its old size
            // variant until SetBadgeType calls ChangeIcon again.
            ChangeIconSize(_type);
        }
        
        public BadgeSize GetSize()
        {
            return _size;
        }

        private void SetCounterText(int counter)
        {
            string counterText = string.Empty;
            if (counter < 0)
            {
                counterText = string.Empty;
            }
            else if (counter <= _maxCounterText)
            {
                // With a cap of 99: 42 shows "42", 150 shows "99+" (or "99" without the postfix),
                // and -1 shows an empty string.
                counterText = counter.ToString();
            }
            else
            {
                // over max counter
                if (_showMaxCounterPostfix)
                {
                    counterText = _maxCounterText + "+";
                }
                else
                {
                    counterText = _maxCounterText.ToString();
                }
            }

            if (_counterText != null)
            {
                _counterText.SetText(counterText);
            }
        }

        private void ChangeIcon(Type type)
        {
            if (_icon != null)
            {
                _icon.sprite = _size == BadgeSize.M ? _iconSpriteDictionary[type]._sizeM : _iconSpriteDictionary[type]._sizeL;
                ChangeIconSize(type);
                ChangeFontSize();
                UpdateIconColor(_iconColor);
            }
        }

        private void ChangeFontSize()
        {
            if (_counterText != null)
            {
                _counterText.OverrideFontSize(_badgeSizePixelSize[_size]._fontSize);
                // InitializeUI is run again so the text applies the overridden font size.
                _counterText.InitializeUI();
            }
        }

        private void ChangeIconSize(Type type)
        {
            if (_iconLayoutElement != null && _badgeLayoutElement != null && _badgeRectTransform != null)
            {
                // For size M, a DEFAULT badge with counter -1 becomes an 8x8 dot. With counter 5
                // it is 16 high with a minimum width of 16, and its preferred width of -1 lets it
                // widen to fit the text. A SUCCESS badge is 16x16 whatever the counter.
                int preferredSize = _badgeSizePixelSize[_size]._backgroundFullSize;
                if (type == Type.DEFAULT && _counter < 0)
                {
                    preferredSize = _badgeSizePixelSize[_size]._backgroundSmallSize;
                }

                _iconLayoutElement.preferredWidth = preferredSize;
                _iconLayoutElement.preferredHeight = preferredSize;
                _iconLayoutElement.minWidth = preferredSize;
                if (type == Type.DEFAULT && _counter >= 0)
                {
                    _iconLayoutElement.preferredWidth = -1;
                }

                // The container keeps the full height even when the icon is the small dot, and its
                // rect is twice as wide as it is high.
                _badgeLayoutElement.preferredHeight = _badgeSizePixelSize[_size]._backgroundFullSize;
                _badgeRectTransform.SetHeight(_badgeSizePixelSize[_size]._backgroundFullSize);
                _badgeRectTransform.SetWidth(_badgeSizePixelSize[_size]._backgroundFullSize * 2);

                ChangeFontSize();
            }
        }

        private void ToggleCounterText()
        {
            if (_counterText != null)
            {
                // Only DEFAULT badges show a number; status types hide the text even when a
                // counter is set.
                if (_type == Type.DEFAULT && _counter >= 0)
                {
                    _counterText.SetActive(true);
                }
                else
                {
                    _counterText.SetActive(false);
                }
            }
        }
    }
}
