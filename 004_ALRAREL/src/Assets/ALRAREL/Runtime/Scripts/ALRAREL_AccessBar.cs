/*
 * Drives an application header bar: SetupUI loads a light and a dark logo and finds the logo
 * image, app label, tab bar, user identifier and global functions container by fixed child
 * indices, and InitializeUI then pushes the serialized settings into those parts. Each setter
 * stores its value in a serialized field first and touches the scene only when the matching
 * reference exists. Values set before SetupUI, or from OnValidate in the editor, are therefore
 * kept and applied on the next InitializeUI. SetColors swaps the logo sprite per scheme, and
 * SetCondensed switches between two fixed heights.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace ALRAREL
{
         using UnityEngine;

    public class ALRAREL_AccessBar : ALRAREL_Element, I_ALRAREL_AccessBar
    {
        [Header ("AccessBar")]
        [SerializeField] internal string _appIdentifier = "AppIdentifier";
        [SerializeField] internal bool _showTabBar = true;
        [SerializeField] internal bool _showUserIdentifier = true;
        [SerializeField] internal bool _showGlobalFunctions = true;
        [SerializeField] internal bool _condensed = false;
        /// <summary>
        /// Filled only in SetupUI; until then SetColors finds no key and leaves the logo as it is.
        /// </summary>
        private Dictionary<SchemeType, Sprite> _schemeLogoDictionary = new Dictionary<SchemeType, Sprite>();
        internal I_ALRAREL_Text _appIdentifierComp;
        internal I_ALRAREL_TabBar _tabBarComp;
        internal I_ALRAREL_UserIdentifier _userIdentifierComp;
        internal I_ALRAREL_GlobalFunctionsContainer _globalFunctionsContainer;
        private RectTransform _ownRectTransform;
        private Image _logo;
        private HorizontalLayoutGroup _horizontalLayoutGroup;

        public override void SetupUI()
        {
            _schemeLogoDictionary[SchemeType.LIGHT] = Resources.Load<Sprite>("Textures/Logo_205px");
            _schemeLogoDictionary[SchemeType.DARK] = Resources.Load<Sprite>("Textures/Logo_white_205px");
            // Ensure logs and throws if either sprite is missing from a Resources folder, so
            // SetupUI stops before any child lookup.
            Ensure.ArgumentNotNull(_schemeLogoDictionary[SchemeType.LIGHT], "LIGHT");
            Ensure.ArgumentNotNull(_schemeLogoDictionary[SchemeType.DARK], "DARK");
            
            _ownRectTransform = GetComponent<RectTransform>();
            // The lookups assume a fixed hierarchy: child 1 holds the logo at index 0, the app
            // label at 1 and the tab bar at 2. At index 4 is a container whose children 0 and 1
            // are the global functions and the user identifier. Reordering children in the prefab
            // breaks these lookups.
            _logo = transform.GetChild(1).GetChild(0).GetComponent<Image>();
            _horizontalLayoutGroup = GetComponentInChildren<HorizontalLayoutGroup>(includeInactive: true);
            _globalFunctionsContainer = transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<I_ALRAREL_GlobalFunctionsContainer>();

            // accessBar components
            _appIdentifierComp = transform.GetChild(1).GetChild(1).GetComponent<I_ALRAREL_Text>();
            _tabBarComp = transform.GetChild(1).GetChild(2).GetComponent<I_ALRAREL_TabBar>();
            _userIdentifierComp = transform.GetChild(1).GetChild(4).GetChild(1).GetComponent<I_ALRAREL_UserIdentifier>();
        }

        /// <summary>
        /// Runs in the editor when a serialized value changes and re-applies the fields; before
        /// SetupUI the references are null, so the setters only store values.
        /// </summary>
        private void OnValidate()
        {
            InitializeUI();
        }

        public override void InitializeUI()
        {
            SetAppIdentifier(_appIdentifier);
            ShowTabBar(_showTabBar);
            ShowUserIdentifier(_showUserIdentifier);
            ShowGlobalFunctions(_showGlobalFunctions);
            SetCondensed(_condensed);

            // The tab bar reference stands in for all three child parts, since SetupUI assigns
            // them together; the user identifier and container are called without their own null
            // check.
            if (_tabBarComp != null)
            {
                _tabBarComp.InitializeUI();
                _userIdentifierComp.InitializeUI();
                _globalFunctionsContainer.InitializeUI();

                // reset layout of access bar
                LayoutRebuilder.MarkLayoutForRebuild(_ownRectTransform);
            }
        }

        public void SetCondensed(bool condensed)
        {
            _condensed = condensed;

            // This guard also covers _ownRectTransform and _logo, which SetupUI assigns in the
            // same pass.
            if (_horizontalLayoutGroup == null)
            {
                return;
            }

            // Padding plus logo height equals the bar height in both modes: 8 + 24 + 8 = 40
            // condensed, and 20 + 32 + 20 = 72 normal.
            _horizontalLayoutGroup.padding.top = _condensed ? 8 : 20;
            _horizontalLayoutGroup.padding.bottom = _condensed ? 8 : 20;
            _ownRectTransform.SetHeight(_condensed ? 40 : 72);
            LayoutElement logoLayoutElement = _logo.GetComponent<LayoutElement>();
            logoLayoutElement.preferredHeight = _condensed ? 24 : 32;
            logoLayoutElement.preferredWidth = _condensed ? 102 : 136;
        }

        /// <summary>
        /// Only the logo sprite depends on the scheme here; a scheme without a loaded sprite leaves
        /// the current one in place.
        /// </summary>
        public override void SetColors(SchemeType scheme)
        {
            // light-dark logo
            if (_logo != null && _schemeLogoDictionary.ContainsKey(scheme))
            {
                _logo.sprite = _schemeLogoDictionary[scheme];
            }
        }

        public void SetAppIdentifier(string label)
        {
            // A null label is logged and throws before the stored value changes.
            Ensure.ArgumentNotNull(label, "label");

            _appIdentifier = label;

            if (_appIdentifierComp != null)
            {
                _appIdentifierComp.SetText(_appIdentifier);
            }
        }

        public string GetAppIdentifier()
        {
            return _appIdentifier;
        }

        public void ShowTabBar(bool show)
        {
            _showTabBar = show;

            if (_tabBarComp != null)
            {
                _tabBarComp.GetGameObject().SetActive(_showTabBar);
            }
        }

        /// <summary>
        /// Returns the stored flag, not the tab bar's active state, so it reflects the last request
        /// even before SetupUI.
        /// </summary>
        public bool IsTabBarShown()
        {
            return _showTabBar;
        }

        public void ShowUserIdentifier(bool show)
        {
            _showUserIdentifier = show;

            if (_userIdentifierComp != null)
            {
                _userIdentifierComp.GetGameObject().SetActive(_showUserIdentifier);
            }
        }

        public bool IsUserIdentifierShown()
        {
            return _showUserIdentifier;
        }

        public I_ALRAREL_TabBar GetTabBar()
        {
            return _tabBarComp;
        }

        public I_ALRAREL_UserIdentifier GetUserIdentifier()
        {
            return _userIdentifierComp;
        }

        public void ShowGlobalFunctions(bool show)
        {
            _showGlobalFunctions = show;

            if (_globalFunctionsContainer != null)
            {
                _globalFunctionsContainer.ShowGlobalFunctions(_showGlobalFunctions);
            }
        }

        public bool IsGlobalFunctionsShown()
        {
            return _showGlobalFunctions;
        }

        public I_ALRAREL_GlobalFunctionsContainer GetGlobalFunctionsContainer()
        {
            return _globalFunctionsContainer;
        }
    }
}
